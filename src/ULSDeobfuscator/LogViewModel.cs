using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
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

		public void AddFileToLog(FileInfo fi)
		{
			// Appends the same five sample entries on every call, so repeated calls duplicate
			// them.
			_logEntries.Add(new LogEntry() { Day = new DateTime(2010, 01, 01, 12, 33, 00), Message = "Hello world" });
			_logEntries.Add(new LogEntry() { Day = new DateTime(2010, 01, 02, 02, 44, 00), Message = "What time is it ?" });
			_logEntries.Add(new LogEntry() { Day = new DateTime(2010, 02, 03, 20, 53, 00), Message = "Another helpful text" });
			_logEntries.Add(new LogEntry() { Day = new DateTime(2010, 03, 04, 16, 12, 00), Message = "Are you happy now ?" });
			_logEntries.Add(new LogEntry() { Day = new DateTime(2010, 08, 05, 01, 03, 00), Message = "Where is my cup of coffee" });
			
		}
	}
}
