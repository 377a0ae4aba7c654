/*
 * Tracks, for one log column, each distinct value seen in the loaded entries and whether the user
 * has chosen to show it, and turns those choices into a filter that the rest of the program
 * queries per entry. Entries pass through RememberItem as they load. The popup changes selections
 * on the live choices and keeps a snapshot taken when it opens, so that cancelling can restore it.
 * Applying the filter rebuilds the set of excluded names and asks ColumnCallback to refilter every
 * entry, after which IsFilteredOut answers per entry. Visibility is a three-step pass:
 * InitVisibilityComputation, then UpdateVisibilityComputation per shown entry, then
 * UpdateFilterVisibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Rennolix.MvvmHelpers;

namespace ULSDeobfuscator
{
    public abstract class AbstractLogColumnViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds one choice per distinct name as judged by the given comparer; RememberItem relies
        /// on Add returning false to detect a name it has already seen.
        /// </summary>
        private readonly ObservableHashSet<FilterChoice> _itemsList = new ObservableHashSet<FilterChoice>(new FilterChoice.FilterChoiceEquatable());
        /// <summary>
        /// Holds copies taken when the popup opens: cancelling copies their selections back, and
        /// applying compares against them to decide whether a refilter is needed.
        /// </summary>
        private readonly List<FilterChoice> _tempFilterChoices = new List<FilterChoice>();
        /// <summary>
        /// Holds the names excluded by the last applied filter. An empty set means this column
        /// hides nothing, which RememberItem, IsFilteredOut, the icons and FilterMenuVisibility all
        /// test.
        /// </summary>
        private readonly HashSet<string> _filteredOutItems = new HashSet<string>();
        /// <summary>
        /// Holds the names recorded during the current visibility pass; it is cleared only by
        /// InitVisibilityComputation.
        /// </summary>
        private readonly HashSet<string> _visibleItems = new HashSet<string>();
        /// <summary>
        /// Set just before the code itself closes the popup, so the IsShowingItemChoices setter
        /// does not treat that close as a cancel; it is reset whenever the popup opens.
        /// </summary>
        private bool _isDeliberatelyDismissingItemChoices;
        private bool _isShowingItemChoices;
        private string _filterImagePath;
        private string _filterTooltip;

        public ObservableHashSet<FilterChoice> FiltersList
        {
            get { return _itemsList; }
        }

        public ICommand ShowFilterCommand { get; private set; }
        public ICommand ItemFilterSelectAllCommand { get; private set; }
        public ICommand ItemFilterSelectNoneCommand { get; private set; }
        public ICommand ItemFilterCommand { get; private set; }
        public ICommand CancelItemFilterCommand { get; private set; }
        public ICommand ClearItemFilterCommand { get; private set; }
        public ICommand IncludeItemCommand { get; private set; }
        public ICommand ExcludeItemCommand { get; private set; }
        public ICommand HighlightItemCommand { get; private set; }
        public ICommand CopyItemCommand { get; private set; }

        protected abstract string ExtractName(LogEntry le);
        protected abstract ColorRule CreateColorRule(LogEntry le);

        /// <summary>
        /// This is static, so every column of every subclass shares one callback, and it must be
        /// set before any command or RememberItem-driven action needs it.
        /// </summary>
        public static IColumnCommunication ColumnCallback { protected get; set; }

        protected AbstractLogColumnViewModel()
        {
            ShowFilterCommand = new ConditionalCommand(OnShowFilterItemPopup, CanShowFilterItemPopup);
            ItemFilterSelectAllCommand = new ExecutableCommand(OnItemFilterSelectAll);
            ItemFilterSelectNoneCommand = new ExecutableCommand(OnItemFilterSelectNone);
            ItemFilterCommand = new ExecutableCommand(OnFilterItems);
            CancelItemFilterCommand = new ExecutableCommand(OnCancelFilterItems);
            ClearItemFilterCommand = new ExecutableCommand(OnClearItemFilter);
            IncludeItemCommand = new ExecutableCommand(OnIncludeCurrentItem);
            ExcludeItemCommand = new ExecutableCommand(OnExcludeCurrentItem);
            CopyItemCommand = new ExecutableCommand(OnCopyCurrentItem);
            HighlightItemCommand = new ExecutableCommand(OnHighlightCurrentItem);
        }

        /// <summary>
        /// Called once per loaded entry, this can only switch shouldBeDisplayed off. A new name is
        /// hidden and left unchecked when a filter is already active: with "A" excluded, a first
        /// "B" entry arrives hidden and unchecked. The new name is not added to _filteredOutItems,
        /// so IsFilteredOut keeps answering false for it until the filter is applied again.
        /// </summary>
        public void RememberItem(LogEntry le, ref bool shouldBeDisplayed)
        {
            var fc = new FilterChoice { ItemName = ExtractName(le) };
            if (_itemsList.Add(fc))
            {
                if (_filteredOutItems.Count > 0)
                {
                    shouldBeDisplayed = false;
                    fc.IsSelected = false;
                }
            }
            else
            {
                if (shouldBeDisplayed && !_itemsList.First(p => p.ItemName == fc.ItemName).IsSelected)
                    shouldBeDisplayed = false;
            }
        }

        /// <summary>
        /// Selects only the current entry's value and applies the filter. First throws if that name
        /// is not among the choices.
        /// </summary>
        private void OnIncludeCurrentItem()
        {
            SetAllChoices(false);
            _itemsList.First(p => p.ItemName == ExtractName(ColumnCallback.SelectedLogEntry)).IsSelected = true;
            DoFilter();
        }

        /// <summary>
        /// The subclass builds a rule matching the current entry's value, and the callback receives
        /// it.
        /// </summary>
        private void OnHighlightCurrentItem()
        {
            var cr = CreateColorRule(ColumnCallback.SelectedLogEntry);
            ColumnCallback.AddHighlightRule(cr);
        }

        private void SetAllChoices(bool newValue)
        {
            foreach (var fc in _itemsList)
            {
                fc.IsSelected = newValue;
            }
        }

        /// <summary>
        /// Returns true as soon as a choice in l2 has no same-named choice in l1 or differs from it
        /// in IsSelected. Names found only in l1 are ignored. For example, l1 {A:on, B:on} and l2
        /// {A:on, B:off} gives true.
        /// </summary>
        private static bool IsDifferent(IList<FilterChoice> l1, ICollection<FilterChoice> l2)
        {
            foreach (var l in l2)
            {
                var r = l1.FirstOrDefault(fc => fc.ItemName == l.ItemName);
                if (r == null) return true;
                if (l.IsSelected != r.IsSelected)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each destination choice takes IsSelected from the source choice of the same name; a null
        /// list is logged and nothing is copied.
        /// </summary>
        private static void CopySelection(List<FilterChoice> source, ICollection<FilterChoice> destination)
        {
            if (source == null)
            {
                App.DebugLog("Warning: Copy selection, source is null");
                return;
            }
            if (destination == null)
            {
                App.DebugLog("Warning: Copy selection, destination is null");
                return;
            }
            // Copy the selection values from source list to destination list
            foreach (var fc in destination)
            {
                fc.IsSelected = source.Find(choice => choice.ItemName == fc.ItemName).IsSelected;
            }
        }

        /// <summary>
        /// Guards the popup so it opens only when at least one choice is visible, as last set by
        /// UpdateFilterVisibility.
        /// </summary>
        private bool CanShowFilterItemPopup()
        {
            return _itemsList.Any(fc => fc.IsVisible);
        }

        /// <summary>
        /// Lets outside code cancel the popup; it does nothing when the popup is closed.
        /// </summary>
        public void CancelOperation()
        {
            if (IsShowingItemChoices)
                OnCancelFilterItems();
        }

        private void OnShowFilterItemPopup()
        {
            // Make a temporary copy of the data
            _tempFilterChoices.Clear();
            // Builds separate FilterChoice objects from the live ones, so edits made in the popup
            // do not reach the snapshot.
            _tempFilterChoices.AddRange(_itemsList.Select(fc => new FilterChoice(fc)));
            IsShowingItemChoices = true;
        }

        private void OnItemFilterSelectAll()
        {
            SetAllChoices(true);
        }

        private void OnItemFilterSelectNone()
        {
            SetAllChoices(false);
        }

        /// <summary>
        /// The popup closes deliberately first so the setter does not cancel, and the costly
        /// refilter of every entry runs only if the selection differs from the snapshot.
        /// </summary>
        private void OnFilterItems()
        {
            DismissItemChoices();
            // Apply filter, if needed
            if (IsDifferent(_tempFilterChoices, _itemsList))
            {
                DoFilter();
            }
        }

        public bool IsFilteredOut(LogEntry le)
        {
            // The count check skips the name extraction and lookup when this column filters
            // nothing.
            return _filteredOutItems.Count > 0 && _filteredOutItems.Contains(ExtractName(le));
        }

        private void DismissItemChoices()
        {
            // The flag must be set before the property changes, because the setter reads it when
            // the value turns false.
            _isDeliberatelyDismissingItemChoices = true;
            IsShowingItemChoices = false;
        }

        private void DoFilter()
        {
            // Collect the items that are filtered out
            _filteredOutItems.Clear();
            // Every unselected choice is excluded, whether or not it is visible.
            foreach (var item in _itemsList.Where(fc => !fc.IsSelected).Select(fc => fc.ItemName))
            {
                _filteredOutItems.Add(item);
            }
            ColumnCallback.FilterAllEntries();
        }

        private void OnCancelFilterItems()
        {
            // When the setter calls this after the popup has closed on its own,
            // IsShowingItemChoices is already false, so DismissItemChoices changes nothing and the
            // setter does not run again.
            CopySelection(_tempFilterChoices, _itemsList);
            DismissItemChoices();
            ChangeFilterIcons();
        }

        private void OnClearItemFilter()
        {
            // Cleared from the popup, which then closes without restoring its earlier selection
            DismissItemChoices();
            // Make the items visible and clear the filter
            _filteredOutItems.Clear();
            // All choices are reselected so the popup agrees with the now-empty exclusion set.
            SetAllChoices(true);
            ColumnCallback.FilterAllEntries();
        }

        public void ChangeFilterIcons()
        {
            // The tooltip picks the first case that fits: explicit exclusions are listed by name;
            // otherwise it reports all shown, some hidden by other columns (a choice is still
            // visible) or all hidden. For example, excluded {A, B} gives "…filtered out: A, B".
            FilterImagePath = _filteredOutItems.Count == 0 ? "Images/Filter16.png" : "Images/Filter2_16.png";
            // Change the filter icon and tooltip
            FilterTooltip = _filteredOutItems.Count > 0
                ? "Entries explicilty filtered out: " + string.Join(", ", _filteredOutItems.ToArray())
                : _itemsList.All(fc => fc.IsVisible)
                    ? "All entries are shown"
                    : CanShowFilterItemPopup()
                        ? "Some entries are filtered out by other filtering choices"
                        : "All entries are filtered out by other filtering choices";
            // FilterMenuVisibility has no setter and is derived from _filteredOutItems, so its
            // change is raised here.
            OnPropertyChanged("FilterMenuVisibility");
        }

        public void UpdateFilterVisibility()
        {
            foreach (var item in _itemsList)
            {
                // An unselected choice stays visible so the user can turn it back on. A selected
                // choice is visible only if an entry with that name was recorded in this pass: a
                // selected "A" with no recorded entries is hidden.
                item.IsVisible = !item.IsSelected || _visibleItems.Contains(item.ItemName);
            }
        }

        public void InitVisibilityComputation()
        {
            _visibleItems.Clear();
        }

        public void UpdateVisibilityComputation(LogEntry le)
        {
            _visibleItems.Add(ExtractName(le));
        }

        private void OnExcludeCurrentItem()
        {
            SetAllChoices(true);
            _itemsList.First(p => p.ItemName == ExtractName(ColumnCallback.SelectedLogEntry)).IsSelected = false;
            DoFilter();
        }

        private void OnCopyCurrentItem()
        {
            Clipboard.SetText(ExtractName(ColumnCallback.SelectedLogEntry));
        }

        /// <summary>
        /// Clears the choices and the exclusions; the visibility set and the snapshot are left as
        /// they are.
        /// </summary>
        public void ResetInfo()
        {
            _filteredOutItems.Clear();
            _itemsList.Clear();
        }

        public bool IsShowingItemChoices
        {
            get { return _isShowingItemChoices; }
            set
            {
                if (_isShowingItemChoices != value)
                {
                    _isShowingItemChoices = value;
                    OnPropertyChanged("IsShowingItemChoices");
                    if (_isShowingItemChoices)
                    {
                        _isDeliberatelyDismissingItemChoices = false;
                    }
                    else
                    {
                        // Any close not marked as deliberate counts as a cancel and restores the
                        // snapshot.
                        if (!_isDeliberatelyDismissingItemChoices)
                            OnCancelFilterItems();
                    }
                }
            }
        }

        public Visibility FilterMenuVisibility
        {
            get
            {
                if (_filteredOutItems.Count == 0)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public string FilterImagePath
        {
            get { return _filterImagePath; }
            set
            {
                if (_filterImagePath != value)
                {
                    _filterImagePath = value;
                    OnPropertyChanged("FilterImagePath");
                }
            }
        }

        public string FilterTooltip
        {
            get { return _filterTooltip; }
            set
            {
                if (_filterTooltip != value)
                {
                    _filterTooltip = value;
                    OnPropertyChanged("FilterTooltip");
                }
            }
        }
    }
}
