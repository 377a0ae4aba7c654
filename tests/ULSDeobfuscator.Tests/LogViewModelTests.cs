/*
 * Checks that a log made over an existing collection takes up only the entries added to it
 * afterwards, not those already in it.
 */
using System.Collections.ObjectModel;
using Xunit;

namespace ULSDeobfuscator.Tests
{
	public class LogViewModelTests
	{
		[Fact]
		public void FollowsOnlyLaterAdditionsToTheGivenCollection()
		{
			var earlier = new LogEntry { Message = "earlier" };
			var later = new LogEntry { Message = "later" };
			var allEntries = new ObservableCollection<LogEntry> { earlier };

			var log = new LogViewModel(allEntries);
			allEntries.Add(later);

			Assert.Equal(new[] { later }, log.LogEntries);
		}
	}
}
