using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace ULSDeobfuscator
{
	/// <summary>
	/// Colours for the entries that match every criterion the rule sets; an empty list, message or
	/// correlation sets none. Rules are tried in order and the first that matches wins.
	/// </summary>
	public class ColorRule
	{
		/// <summary>
		/// Process choice that stands for every w3wp process, whatever its process ID.
		/// </summary>
		public const string AnyW3wp = "Any w3wp";

		public string Name { get; set; }
		public List<string> Processes { get; set; } = new List<string>();
		public List<string> Areas { get; set; } = new List<string>();
		public List<string> Categories { get; set; } = new List<string>();
		public List<string> Levels { get; set; } = new List<string>();
		public List<string> EventIDs { get; set; } = new List<string>();
		public string Message { get; set; }
		public string Correlation { get; set; }
		public bool IsMultiLine { get; set; }
		public bool HasAnnotation { get; set; }
		/// <summary>
		/// Null leaves the default colour.
		/// </summary>
		public Color? ForegroundColor { get; set; }
		public Color? BackgroundColor { get; set; }

		/// <summary>
		/// A copy whose lists are its own, so editing it leaves this rule as it is.
		/// </summary>
		public ColorRule Clone()
		{
			var cr = new ColorRule();
			CopyTo(cr);
			return cr;
		}

		public void CopyTo(ColorRule cr)
		{
			cr.Name = Name;
			cr.Processes = new List<string>(Processes);
			cr.Areas = new List<string>(Areas);
			cr.Categories = new List<string>(Categories);
			cr.Levels = new List<string>(Levels);
			cr.EventIDs = new List<string>(EventIDs);
			cr.Message = Message;
			cr.Correlation = Correlation;
			cr.IsMultiLine = IsMultiLine;
			cr.HasAnnotation = HasAnnotation;
			cr.ForegroundColor = ForegroundColor;
			cr.BackgroundColor = BackgroundColor;
		}

		/// <summary>
		/// Entries carry no annotation in this version, so a rule that asks for one matches none.
		/// </summary>
		public bool Matches(LogEntry le)
		{
			return (Processes.Count == 0 || Processes.Any(p => p == le.Process || (p == AnyW3wp && le.Process.StartsWith("w3wp", StringComparison.Ordinal))))
				&& IsInList(Areas, le.Area)
				&& IsInList(Categories, le.Category)
				&& IsInList(Levels, le.Level)
				&& IsInList(EventIDs, le.EventID)
				&& (string.IsNullOrEmpty(Message) || le.Message.Contains(Message))
				&& (string.IsNullOrEmpty(Correlation) || le.Correlation == Correlation)
				&& (!IsMultiLine || le.IsMultiLine)
				&& !HasAnnotation;
		}

		private static bool IsInList(List<string> values, string value)
		{
			return values.Count == 0 || values.Contains(value);
		}
	}
}
