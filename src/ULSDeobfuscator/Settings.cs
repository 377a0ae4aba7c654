/*
 * Default sizes and positions of the two colour rule dialogs and widths of the rule list columns.
 * App holds one instance for the run, so the values begin at these defaults whenever the program
 * starts.
 */
namespace ULSDeobfuscator
{
	/// <summary>
	/// Window and column sizes of the dialogs; a change made while a dialog is open is kept for
	/// its next opening.
	/// </summary>
	public class Settings
	{
		/// <summary>
		/// Four values for the dialog that edits one rule.
		/// </summary>
		public double EditColorRuleWindowHeight { get; set; } = 600;
		public double EditColorRuleWindowWidth { get; set; } = 700;
		public double EditColorRuleWindowLeft { get; set; } = 150;
		public double EditColorRuleWindowTop { get; set; } = 100;

		/// <summary>
		/// The same four for the dialog that lists the rules.
		/// </summary>
		public double ManageColorRulesWindowHeight { get; set; } = 450;
		public double ManageColorRulesWindowWidth { get; set; } = 1000;
		public double ManageColorRulesWindowLeft { get; set; } = 100;
		public double ManageColorRulesWindowTop { get; set; } = 100;

		/// <summary>
		/// Widths for the rule list columns, one per rule field.
		/// </summary>
		public double ManageColorRulesNameWidth { get; set; } = 120;
		public double ManageColorRulesColorWidth { get; set; } = 70;
		public double ManageColorRulesProcessWidth { get; set; } = 100;
		public double ManageColorRulesAreaWidth { get; set; } = 100;
		public double ManageColorRulesCategoryWidth { get; set; } = 100;
		public double ManageColorRulesLevelWidth { get; set; } = 70;
		public double ManageColorRulesEventWidth { get; set; } = 70;
		public double ManageColorRulesMessageWidth { get; set; } = 150;
		public double ManageColorRulesCorrelationWidth { get; set; } = 100;
		public double ManageColorRulesMultiLineWidth { get; set; } = 70;
		public double ManageColorRulesPersistentWidth { get; set; } = 70;
	}
}
