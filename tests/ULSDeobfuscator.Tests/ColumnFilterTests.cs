/*
 * Drives a process column through its filter commands and checks which entries it hides, which
 * values it lists and how often it asks the owner to filter again. The constructor gives the
 * column two values, a and b, so each test starts with both known and shown.
 */
using System.Linq;
using Xunit;

namespace ULSDeobfuscator.Tests
{
	/// <summary>
	/// The column filters through their commands. The callback is shared by every column, so these
	/// tests stay in one class, which xunit runs one test at a time.
	/// </summary>
	public class ColumnFilterTests
	{
		/// <summary>
		/// Private, so that xunit does not read its members: ColorRule holds WPF colours.
		/// </summary>
		private class Owner : IColumnCommunication
		{
			/// <summary>
			/// Counts the calls that ask for every entry to be filtered again.
			/// </summary>
			public int FilterCount;
			public LogEntry SelectedLogEntry { get; set; }
			public string HighlightRulePrefix => "";
			public void AddHighlightRule(ColorRule rule) { }
			public void FilterAllEntries() { FilterCount++; }
		}

		private readonly LogEntry _a = new LogEntry { Process = "a" };
		private readonly LogEntry _b = new LogEntry { Process = "b" };
		private readonly ProcessLogColumnViewModel _column = new ProcessLogColumnViewModel();
		private readonly Owner _owner = new Owner();

		public ColumnFilterTests()
		{
			AbstractLogColumnViewModel.ColumnCallback = _owner;
			Remember(_a);
			Remember(_b);
		}

		/// <summary>
		/// Feeds one entry to the column as a load would, and says whether the column lets it show.
		/// </summary>
		private bool Remember(LogEntry le)
		{
			bool shouldBeDisplayed = true;
			_column.RememberItem(le, ref shouldBeDisplayed);
			return shouldBeDisplayed;
		}

		[Fact]
		public void ExcludeIncludeAndClearChangeWhatIsFilteredOut()
		{
			_owner.SelectedLogEntry = _a;
			_column.ExcludeItemCommand.Execute(null);
			Assert.True(_column.IsFilteredOut(_a));
			Assert.False(_column.IsFilteredOut(_b));

			_owner.SelectedLogEntry = _b;
			_column.IncludeItemCommand.Execute(null);
			Assert.True(_column.IsFilteredOut(_a));
			Assert.False(_column.IsFilteredOut(_b));

			_column.ClearItemFilterCommand.Execute(null);
			Assert.False(_column.IsFilteredOut(_a));
			Assert.All(_column.FiltersList, fc => Assert.True(fc.IsSelected));
			// Exclude, include and clear each ask once for all entries to be filtered again.
			Assert.Equal(3, _owner.FilterCount);
		}

		[Fact]
		public void SelectNoneThenFilterHidesEveryValueAndAnUnchangedPopupFiltersNothing()
		{
			// Opening the popup and applying it unchanged filters nothing, so the owner is never
			// asked.
			_column.ShowFilterCommand.Execute(null);
			_column.ItemFilterCommand.Execute(null);
			Assert.Equal(0, _owner.FilterCount);

			_column.ShowFilterCommand.Execute(null);
			_column.ItemFilterSelectNoneCommand.Execute(null);
			_column.ItemFilterCommand.Execute(null);
			Assert.False(_column.IsShowingItemChoices);
			Assert.True(_column.IsFilteredOut(_a));
			Assert.True(_column.IsFilteredOut(_b));
			Assert.Equal(1, _owner.FilterCount);
		}

		[Fact]
		public void ClearFromThePopupClosesItWithoutPuttingBackTheEarlierSelection()
		{
			_owner.SelectedLogEntry = _a;
			_column.ExcludeItemCommand.Execute(null);
			_column.ShowFilterCommand.Execute(null);

			_column.ClearItemFilterCommand.Execute(null);
			// Closing the popup after the clear must not bring back the selection it opened with.
			_column.IsShowingItemChoices = false;

			Assert.All(_column.FiltersList, fc => Assert.True(fc.IsSelected));
			Assert.False(_column.IsFilteredOut(_a));
		}

		[Fact]
		public void ValueSeenWhileFilteredStartsHiddenAndKnownValuesKeepTheirChoice()
		{
			_owner.SelectedLogEntry = _a;
			_column.ExcludeItemCommand.Execute(null);

			var c = new LogEntry { Process = "c" };
			// With a filter active, a new value starts unselected and its entry hidden.
			Assert.False(Remember(c));
			Assert.False(_column.FiltersList.Single(fc => fc.ItemName == "c").IsSelected);
			// Known values keep their choice: a stays excluded and b is shown.
			Assert.False(Remember(_a));
			Assert.True(Remember(_b));
		}

		[Fact]
		public void OnlyValuesOfDisplayedEntriesStayListedAndThePopupNeedsOne()
		{
			// Only the values of the entries passed in here stay visible, so b is left out.
			_column.InitVisibilityComputation();
			_column.UpdateVisibilityComputation(_a);
			_column.UpdateFilterVisibility();

			Assert.True(_column.FiltersList.Single(fc => fc.ItemName == "a").IsVisible);
			Assert.False(_column.FiltersList.Single(fc => fc.ItemName == "b").IsVisible);
			Assert.True(_column.ShowFilterCommand.CanExecute(null));

			// With no displayed entries nothing is visible, so the popup cannot open.
			_column.InitVisibilityComputation();
			_column.UpdateFilterVisibility();
			Assert.False(_column.ShowFilterCommand.CanExecute(null));
		}
	}
}
