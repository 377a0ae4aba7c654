using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using Rennolix.MvvmHelpers;

namespace ULSDeobfuscator
{
	/// <summary>
	/// Model of the main window: the log, the five columns that filter it and the ordered colour
	/// rules that colour its entries.
	/// </summary>
	public class MainViewModel : BaseViewModel, IColumnCommunication
	{
		private readonly LogViewModel _log = new LogViewModel(new ObservableCollection<LogEntry>());
		private readonly AbstractLogColumnViewModel[] _columns;
		private List<ColorRule> _rules = new List<ColorRule>();
		private List<LogEntry> _displayedEntries = new List<LogEntry>();
		private Color _defaultForegroundColor = Colors.Black;
		private Color _defaultBackgroundColor = Colors.White;
		private Color _highlightForegroundColor = Colors.Black;
		private Color _highlightBackgroundColor = Colors.Yellow;

		public ProcessLogColumnViewModel ProcessColumn { get; } = new ProcessLogColumnViewModel();
		public AreaLogColumnViewModel AreaColumn { get; } = new AreaLogColumnViewModel();
		public CategoryLogColumnViewModel CategoryColumn { get; } = new CategoryLogColumnViewModel();
		public LevelLogColumnViewModel LevelColumn { get; } = new LevelLogColumnViewModel();
		public EventLogColumnViewModel EventColumn { get; } = new EventLogColumnViewModel();

		public ICommand OpenCommand { get; private set; }
		public ICommand ManageColorRulesCommand { get; private set; }

		public LogEntry SelectedLogEntry { get; set; }

		public string HighlightRulePrefix => "Highlight ";

		/// <summary>
		/// The entries that no column filters out.
		/// </summary>
		public List<LogEntry> DisplayedEntries
		{
			get => _displayedEntries;
			private set
			{
				_displayedEntries = value;
				OnPropertyChanged(nameof(DisplayedEntries));
			}
		}

		public MainViewModel()
		{
			_columns = new AbstractLogColumnViewModel[] { ProcessColumn, AreaColumn, CategoryColumn, LevelColumn, EventColumn };
			AbstractLogColumnViewModel.ColumnCallback = this;
			OpenCommand = new ExecutableCommand(OnOpen);
			ManageColorRulesCommand = new ExecutableCommand(OnManageColorRules);
			foreach (var column in _columns)
			{
				column.ChangeFilterIcons();
			}
		}

		private void OnOpen()
		{
			var dialog = new OpenFileDialog { Multiselect = true, Filter = "ULS logs (*.log)|*.log|All files (*.*)|*.*" };
			if (dialog.ShowDialog() == true)
			{
				LoadFiles(dialog.FileNames);
			}
		}

		/// <summary>
		/// The files make a new log: the columns forget their values and filters, then learn the
		/// values of its entries.
		/// </summary>
		private void LoadFiles(string[] fileNames)
		{
			foreach (var column in _columns)
			{
				column.ResetInfo();
			}
			_log.LogEntries.Clear();
			foreach (string fileName in fileNames)
			{
				_log.AddFileToLog(new FileInfo(fileName));
			}

			var displayed = new List<LogEntry>();
			foreach (var le in _log.LogEntries)
			{
				bool shouldBeDisplayed = true;
				foreach (var column in _columns)
				{
					column.RememberItem(le, ref shouldBeDisplayed);
				}
				if (shouldBeDisplayed)
					displayed.Add(le);
			}
			ApplyColorRules();
			ShowEntries(displayed);
		}

		public void FilterAllEntries()
		{
			ShowEntries(_log.LogEntries.Where(le => !_columns.Any(column => column.IsFilteredOut(le))).ToList());
		}

		/// <summary>
		/// Each column then lists the values of the displayed entries, and those it hides itself.
		/// </summary>
		private void ShowEntries(List<LogEntry> entries)
		{
			DisplayedEntries = entries;
			foreach (var column in _columns)
			{
				column.InitVisibilityComputation();
				foreach (var le in entries)
				{
					column.UpdateVisibilityComputation(le);
				}
				column.UpdateFilterVisibility();
				column.ChangeFilterIcons();
			}
		}

		/// <summary>
		/// The first rule that matches an entry wins, so the new rule goes first.
		/// </summary>
		public void AddHighlightRule(ColorRule rule)
		{
			rule.ForegroundColor = _highlightForegroundColor;
			rule.BackgroundColor = _highlightBackgroundColor;
			_rules.Insert(0, rule);
			ApplyColorRules();
		}

		/// <summary>
		/// The dialog edits copies of the rules, so Cancel leaves them as they were.
		/// </summary>
		private void OnManageColorRules()
		{
			var mcrVM = new ManageColorRulesViewModel(_rules.Select(r => r.Clone()))
			{
				DefaultForegroundColor = _defaultForegroundColor,
				DefaultBackgroundColor = _defaultBackgroundColor,
				HighlightForegroundColor = _highlightForegroundColor,
				HighlightBackgroundColor = _highlightBackgroundColor
			};
			mcrVM.SetProcessesList(ProcessColumn.FiltersList);
			mcrVM.SetAreasList(AreaColumn.FiltersList);
			mcrVM.SetCategoriesList(CategoryColumn.FiltersList);
			mcrVM.SetLevelsList(LevelColumn.FiltersList);
			mcrVM.SetEventIDsList(EventColumn.FiltersList);
			if (ServiceRegistry.Resolve<IUIVisualizer>().ShowDialog("ManageColorRules", mcrVM) == true)
			{
				_rules = mcrVM.Rules.Select(crVM => crVM.Rule).ToList();
				_defaultForegroundColor = mcrVM.DefaultForegroundColor;
				_defaultBackgroundColor = mcrVM.DefaultBackgroundColor;
				_highlightForegroundColor = mcrVM.HighlightForegroundColor;
				_highlightBackgroundColor = mcrVM.HighlightBackgroundColor;
				ApplyColorRules();
			}
		}

		/// <summary>
		/// Each entry takes the colours of the first rule that matches it; a colour that the rule
		/// leaves unset, or no matching rule, gives the default.
		/// </summary>
		private void ApplyColorRules()
		{
			var brushes = new Dictionary<Color, Brush>();
			Brush GetBrush(Color color)
			{
				if (!brushes.TryGetValue(color, out Brush brush))
				{
					brush = new SolidColorBrush(color);
					brushes[color] = brush;
				}
				return brush;
			}

			foreach (var le in _log.LogEntries)
			{
				ColorRule rule = _rules.FirstOrDefault(cr => cr.Matches(le));
				le.Foreground = GetBrush(rule?.ForegroundColor ?? _defaultForegroundColor);
				le.Background = GetBrush(rule?.BackgroundColor ?? _defaultBackgroundColor);
			}
		}
	}
}
