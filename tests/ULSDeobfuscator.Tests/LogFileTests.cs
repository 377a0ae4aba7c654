/*
 * Reads a small ULS file from a temporary path and checks the entries the log makes of it.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Xunit;

namespace ULSDeobfuscator.Tests
{
	public class LogFileTests
	{
		[Fact]
		public void AddFileToLogReadsEntriesJoinsContinuedLinesAndSkipsShortOnes()
		{
			string path = Path.GetTempFileName();
			// A header, an entry split over two lines, a second entry with an empty correlation
			// and a line with too few fields; only two entries are expected.
			File.WriteAllLines(path, new[]
			{
				"Timestamp              \tProcess                                 \tTID   \tArea                          \tCategory                      \tEventID\tLevel     \tMessage \tCorrelation",
				"04/15/2013 10:00:00.12 \tw3wp.exe (0x1234)                       \t0x5678\tSharePoint Foundation         \tGeneral                       \t8nca\tMedium    \tFirst part...\tc1",
				"04/15/2013 10:00:00.12*\tw3wp.exe (0x1234)                       \t0x5678\tSharePoint Foundation         \tGeneral                       \t8nca\tMedium    \t...second part\tc1",
				"04/15/2013 10:00:01.50 \tOWSTIMER.EXE (0x0042)                   \t0x0001\tSharePoint Server             \tTimer                         \tabcd\tHigh      \tDone\t",
				"04/15/2013 10:00:02.00 \ttoo few fields",
			});
			var log = new LogViewModel(new ObservableCollection<LogEntry>());

			log.AddFileToLog(new FileInfo(path));
			// The file is removed before the asserts, so a failed check leaves nothing behind.
			File.Delete(path);

			Assert.Equal(2, log.LogEntries.Count);
			LogEntry first = log.LogEntries[0];
			// The fraction .12 of the timestamp is read as 120 milliseconds.
			Assert.Equal(new DateTime(2013, 4, 15, 10, 0, 0, 120), first.Day);
			// Padded fields come back trimmed, and the dots that mark the split are dropped when
			// the parts are joined.
			Assert.Equal(new[] { "w3wp.exe (0x1234)", "SharePoint Foundation", "General", "8nca", "Medium", "First partsecond part", "c1" },
				new[] { first.Process, first.Area, first.Category, first.EventID, first.Level, first.Message, first.Correlation });
			Assert.True(first.IsMultiLine);
			LogEntry second = log.LogEntries[1];
			Assert.Equal("OWSTIMER.EXE (0x0042)", second.Process);
			Assert.Equal("Done", second.Message);
			Assert.False(second.IsMultiLine);
		}
	}
}
