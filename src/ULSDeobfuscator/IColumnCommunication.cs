namespace ULSDeobfuscator
{
	/// <summary>
	/// What the column view models ask of the window that shows the log.
	/// </summary>
	public interface IColumnCommunication
	{
		LogEntry SelectedLogEntry { get; }
		/// <summary>
		/// Start of the name of a rule made by a column's Highlight command.
		/// </summary>
		string HighlightRulePrefix { get; }
		void AddHighlightRule(ColorRule rule);
		/// <summary>
		/// Apply every column's filter to all entries again.
		/// </summary>
		void FilterAllEntries();
	}
}
