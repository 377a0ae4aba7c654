using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;

namespace ULSDeobfuscator
{
	public class LogViewModel
	{
		private readonly ObservableCollection<LogEntry> _logEntries = new ObservableCollection<LogEntry>();

		public string Name { get; set; }

	    public ObservableCollection<LogEntry> LogEntries
		{
            get { return _logEntries; }
		}

		
		public LogViewModel(ObservableCollection<LogEntry> allEntries)
		{

			// Entries already in allEntries are never copied; only later additions arrive. The
			// subscription keeps this view model reachable for as long as allEntries lives.
			allEntries.CollectionChanged += OnAllLogEntriesChanged;
			
		}

		private void OnAllLogEntriesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only additions are mirrored. Removals, replacements and a Reset on the shared
			// collection leave this list unchanged.
			if (e.Action == NotifyCollectionChangedAction.Add)
			{
				foreach (LogEntry logEntry in e.NewItems)
				{
					_logEntries.Add(logEntry);
				}
			}
		}

		/// <summary>
		/// Appends the entries of a ULS file: one entry a line, its fields split by tabs and padded
		/// with spaces. The header and lines with too few fields are skipped; a line whose
		/// timestamp ends in '*' continues the message of the entry before it.
		/// </summary>
		public void AddFileToLog(FileInfo fi)
		{
			LogEntry previous = null;
			// A BOM, if any, gives the encoding
			using (var reader = new StreamReader(fi.FullName, true))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] fields = line.Split('\t');
					if (line.StartsWith("Timestamp") || fields.Length < 9)
						continue;

					string timestamp = fields[0].Trim();
					string message = fields[7].Trim();
					if (timestamp.EndsWith("*") && previous != null)
					{
						// The previous part ends with "..." and this one begins with "..."
						previous.Message = previous.Message.Substring(0, previous.Message.Length - 3) + message.Substring(3);
						previous.IsMultiLine = true;
						continue;
					}

					previous = new LogEntry
					{
						Day = DateTime.ParseExact(timestamp.TrimEnd('*'), "MM/dd/yyyy HH:mm:ss.ff", CultureInfo.InvariantCulture),
						Process = fields[1].Trim(),
						Area = fields[3].Trim(),
						Category = fields[4].Trim(),
						EventID = fields[5].Trim(),
						Level = fields[6].Trim(),
						Message = message,
						Correlation = fields[8].Trim()
					};
					_logEntries.Add(previous);
				}
			}
		}
	}
}
