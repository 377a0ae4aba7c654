/*
 * Backs a dialog that edits one ColorRule. It copies the rule's colors and filter selections into
 * bindable state and writes them back only when OK runs. The caller sets Rule first, then calls
 * the five Set...List methods, and LoadCommand then pulls in the rule's colors. OK is allowed only
 * while a color is managed and some criterion is set; it then overwrites the rule and raises a
 * close request with true. Cancel raises it with false and leaves the rule untouched. Five width
 * collections let item widths be equalized.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Rennolix.MvvmHelpers;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace ULSDeobfuscator
{
	public class EditColorRuleViewModel : BaseViewModel
	{
		#region Private Members
		private bool _isForegroundColorManaged;
		private Color _foregroundColor;
		private bool _isBackgroundColorManaged;
		private Color _backgroundColor;
		private double _itemsControlWidth;
		private ObservableCollection<double> _processItemsWidth;
		private bool _areProcessItemsWidthReady;
		private ObservableCollection<double> _categoryItemsWidth;
		private bool _areCategoryItemsWidthReady;
		private ObservableCollection<double> _areaItemsWidth;
		private bool _areAreaItemsWidthReady;
		private ObservableCollection<double> _levelItemsWidth;
		private bool _areLevelItemsWidthReady;
		private ObservableCollection<double> _eventIDItemsWidth;
		private bool _areEventIDItemsWidthReady;
		#endregion

		#region Public Declarations
		public ICommand OKCommand { get; private set; }
		public ICommand CancelCommand { get; private set; }
		public ICommand LoadCommand { get; private set; }

		public ColorRule Rule { get; set; }

		public string Title { get; set; }

		public List<FilterChoice> ProcessesList { get; private set; }
		public List<FilterChoice> AreasList { get; private set; }
		public List<FilterChoice> CategoriesList { get; private set; }
		public List<FilterChoice> LevelsList { get; private set; }
		public List<FilterChoice> EventsList { get; private set; }

		/// <summary>
		/// Reads and writes App.GlobalSettings directly, so the size and position carry over to
		/// later dialog instances through that shared object. The equality check stops a binding
		/// that echoes back the same value from raising another notification.
		/// </summary>
		public double WindowHeight
		{
			get => App.GlobalSettings.EditColorRuleWindowHeight;
			set
			{
				if (App.GlobalSettings.EditColorRuleWindowHeight != value)
				{
					App.GlobalSettings.EditColorRuleWindowHeight = value;
					OnPropertyChanged(nameof(WindowHeight));
				}
			}
		}

		public double WindowWidth
		{
			get => App.GlobalSettings.EditColorRuleWindowWidth;
			set
			{
				if (App.GlobalSettings.EditColorRuleWindowWidth != value)
				{
					App.GlobalSettings.EditColorRuleWindowWidth = value;
					OnPropertyChanged(nameof(WindowWidth));
				}
			}
		}

		public double WindowLeft
		{
			get => App.GlobalSettings.EditColorRuleWindowLeft;
			set
			{
				if (App.GlobalSettings.EditColorRuleWindowLeft != value)
				{
					App.GlobalSettings.EditColorRuleWindowLeft = value;
					OnPropertyChanged(nameof(WindowLeft));
				}
			}
		}

		public double WindowTop
		{
			get => App.GlobalSettings.EditColorRuleWindowTop;
			set
			{
				if (App.GlobalSettings.EditColorRuleWindowTop != value)
				{
					App.GlobalSettings.EditColorRuleWindowTop = value;
					OnPropertyChanged(nameof(WindowTop));
				}
			}
		}

		/// <summary>
		/// Also notifies ResultingForegroundColor, because that computed property switches between
		/// ForegroundColor and DefaultForegroundColor on this flag.
		/// </summary>
		public bool IsForegroundColorManaged
		{
			get => _isForegroundColorManaged;
			set
			{
				if (_isForegroundColorManaged != value)
				{
					_isForegroundColorManaged = value;

					OnPropertyChanged(nameof(IsForegroundColorManaged));
					OnPropertyChanged(nameof(ResultingForegroundColor));
				}
			}
		}

		/// <summary>
		/// Picking a color turns management on by itself. InvalidateRequerySuggested makes WPF ask
		/// the commands again whether they can run, so OK can become enabled as soon as a color is
		/// chosen.
		/// </summary>
		public Color ForegroundColor
		{
			get => _foregroundColor;
			set
			{
				if (_foregroundColor != value)
				{
					_foregroundColor = value;
					IsForegroundColorManaged = true;

					CommandManager.InvalidateRequerySuggested();

					OnPropertyChanged(nameof(ForegroundColor));
					OnPropertyChanged(nameof(ResultingForegroundColor));
				}
			}
		}

		public bool IsBackgroundColorManaged
		{
			get => _isBackgroundColorManaged;
			set
			{
				if (_isBackgroundColorManaged != value)
				{
					_isBackgroundColorManaged = value;

					OnPropertyChanged(nameof(IsBackgroundColorManaged));
					OnPropertyChanged(nameof(ResultingBackgroundColor));
				}
			}
		}
		/// <summary>
		/// Same pattern as ForegroundColor: setting a color also sets IsBackgroundColorManaged and
		/// refreshes command availability.
		/// </summary>
		public Color BackgroundColor
		{
			get => _backgroundColor;
			set
			{
				if (_backgroundColor != value)
				{
					_backgroundColor = value;
					IsBackgroundColorManaged = true;

					CommandManager.InvalidateRequerySuggested();

					OnPropertyChanged(nameof(BackgroundColor));
					OnPropertyChanged(nameof(ResultingBackgroundColor));
				}
			}
		}

		/// <summary>
		/// The color to preview. For example, with IsForegroundColorManaged false the preview shows
		/// DefaultForegroundColor, whatever ForegroundColor holds. The caller supplies both
		/// defaults.
		/// </summary>
		public Color ResultingForegroundColor => IsForegroundColorManaged ? ForegroundColor : DefaultForegroundColor;
		public Color DefaultForegroundColor { get; set; }
		public Color ResultingBackgroundColor => IsBackgroundColorManaged ? BackgroundColor : DefaultBackgroundColor;
		public Color DefaultBackgroundColor { get; set; }

		public double ItemsControlWidth
		{
			get => _itemsControlWidth;
			set
			{
				if (_itemsControlWidth != value)
				{
					_itemsControlWidth = value;
					OnPropertyChanged(nameof(ItemsControlWidth));
				}
			}
		}

		/// <summary>
		/// Holds one width per process choice item. The setter notifies only when the whole
		/// collection is replaced; the collection raises its own notifications when items change.
		/// </summary>
		public ObservableCollection<double> ProcessItemsWidth
		{
			get => _processItemsWidth;
			set
			{
				if (_processItemsWidth != value)
				{
					_processItemsWidth = value;
					OnPropertyChanged(nameof(ProcessItemsWidth));
				}
			}
		}
		/// <summary>
		/// Changing the flag to true equalizes every width in ProcessItemsWidth. Setting true again
		/// while it is already true does not recompute, and changing it to false leaves the widths
		/// as they are. The category, area, level and event-ID flags below follow the same rule.
		/// </summary>
		public bool AreProcessItemsWidthReady
		{
			get => _areProcessItemsWidthReady;
			set
			{
				if (_areProcessItemsWidthReady != value)
				{
					_areProcessItemsWidthReady = value;

					if (_areProcessItemsWidthReady)
						RecomputeProcessItemsWidth();

					OnPropertyChanged(nameof(AreProcessItemsWidthReady));
				}
			}
		}


		
		public ObservableCollection<double> CategoryItemsWidth
		{
			get => _categoryItemsWidth;
			set
			{
				if (_categoryItemsWidth != value)
				{
					_categoryItemsWidth = value;
					OnPropertyChanged(nameof(CategoryItemsWidth));
				}
			}
		}
		public bool AreCategoryItemsWidthReady
		{
			get => _areCategoryItemsWidthReady;
			set
			{
				if (_areCategoryItemsWidthReady != value)
				{
					_areCategoryItemsWidthReady = value;

					if (_areCategoryItemsWidthReady)
						RecomputeCategoryItemsWidth();

					OnPropertyChanged(nameof(AreCategoryItemsWidthReady));
				}
			}
		}

		public ObservableCollection<double> AreaItemsWidth
		{
			get => _areaItemsWidth;
			set
			{
				if (_areaItemsWidth != value)
				{
					_areaItemsWidth = value;
					OnPropertyChanged(nameof(AreaItemsWidth));
				}
			}
		}
		public bool AreAreaItemsWidthReady
		{
			get => _areAreaItemsWidthReady;
			set
			{
				if (_areAreaItemsWidthReady != value)
				{
					_areAreaItemsWidthReady = value;

					if (_areAreaItemsWidthReady)
						RecomputeAreaItemsWidth();

					OnPropertyChanged(nameof(AreAreaItemsWidthReady));
				}
			}
		}



		public ObservableCollection<double> LevelItemsWidth
		{
			get => _levelItemsWidth;
			set
			{
				if (_levelItemsWidth != value)
				{
					_levelItemsWidth = value;
					OnPropertyChanged(nameof(LevelItemsWidth));
				}
			}
		}
		public bool AreLevelItemsWidthReady
		{
			get => _areLevelItemsWidthReady;
			set
			{
				if (_areLevelItemsWidthReady != value)
				{
					_areLevelItemsWidthReady = value;

					if (_areLevelItemsWidthReady)
						RecomputeLevelItemsWidth();

					OnPropertyChanged(nameof(AreLevelItemsWidthReady));
				}
			}
		}



		public ObservableCollection<double> EventIDItemsWidth
		{
			get => _eventIDItemsWidth;
			set
			{
				if (_eventIDItemsWidth != value)
				{
					_eventIDItemsWidth = value;
					OnPropertyChanged(nameof(EventIDItemsWidth));
				}
			}
		}
		public bool AreEventIDItemsWidthReady
		{
			get => _areEventIDItemsWidthReady;
			set
			{
				if (_areEventIDItemsWidthReady != value)
				{
					_areEventIDItemsWidthReady = value;

					if (_areEventIDItemsWidthReady)
						RecomputeEventIDItemsWidth();

					OnPropertyChanged(nameof(AreEventIDItemsWidthReady));
				}
			}
		}
		#endregion

		#region Con(structors|destructor)
		/// <summary>
		/// The predicate passed with OnOK reads Rule and all five lists, so these must be set
		/// before WPF queries it. Example: foreground managed, no choice selected, Message empty,
		/// but IsMultiLine true gives true. With no color managed the result is false, whatever the
		/// criteria.
		/// </summary>
		public EditColorRuleViewModel()
		{
			OKCommand = new ConditionalCommand(OnOK, () =>
			{
				return (IsBackgroundColorManaged || IsForegroundColorManaged)
					&& ((ProcessesList.Count(fc => fc.IsSelected) > 0) 
					|| (AreasList.Count(fc => fc.IsSelected) > 0) 
					|| (CategoriesList.Count(fc => fc.IsSelected) > 0) 
					|| (LevelsList.Count(fc => fc.IsSelected) > 0) 
					|| (EventsList.Count(fc => fc.IsSelected) > 0) 
					|| (!string.IsNullOrEmpty(Rule.Message)) 
					|| (!string.IsNullOrEmpty(Rule.Correlation)) 
					|| (Rule.IsMultiLine) 
					|| Rule.HasAnnotation);

				});
			CancelCommand = new ExecutableCommand(OnCancel);
			LoadCommand = new ExecutableCommand(OnLoad);
			// The collections start empty. Each must hold at least one width before its ready flag
			// turns true, because Max on an empty sequence throws.
			ProcessItemsWidth = new ObservableCollection<double>();
			AreaItemsWidth = new ObservableCollection<double>();
			LevelItemsWidth = new ObservableCollection<double>();
			CategoryItemsWidth = new ObservableCollection<double>();
			EventIDItemsWidth = new ObservableCollection<double>();
		}
		#endregion

		#region Destructor
		private void OnClosing()
		{
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The rule is updated before the close request, so whoever handles the close already sees
		/// the edited rule.
		/// </summary>
		private void OnOK()
		{
			CopyDataToRule();
			OnClosing();
			RaiseCloseRequest(true);
		}

		/// <summary>
		/// Each rule list is cleared and then refilled, so choices the user unticked are removed.
		/// The names keep the order of the choice lists.
		/// </summary>
		private void CopyDataToRule()
		{
			Rule.Processes.Clear();
			Rule.Processes.AddRange(ProcessesList.Where(fc => fc.IsSelected).Select(fc => fc.ItemName));

			Rule.Areas.Clear();
			Rule.Areas.AddRange(AreasList.Where(fc => fc.IsSelected).Select(fc => fc.ItemName));

			Rule.Categories.Clear();
			Rule.Categories.AddRange(CategoriesList.Where(fc => fc.IsSelected).Select(fc => fc.ItemName));
			
			Rule.EventIDs.Clear();
			Rule.EventIDs.AddRange(EventsList.Where(fc => fc.IsSelected).Select(fc => fc.ItemName));

			Rule.Levels.Clear();
			Rule.Levels.AddRange(LevelsList.Where(fc => fc.IsSelected).Select(fc => fc.ItemName));

			// An unmanaged color is stored as null instead of the unused BackgroundColor value.
			// OnLoad later reads null as "not managed".
			if (IsBackgroundColorManaged)
			{
				Rule.BackgroundColor = BackgroundColor;
			}
			else
			{
				Rule.BackgroundColor = null;
			}

			if (IsForegroundColorManaged)
			{
				Rule.ForegroundColor = ForegroundColor;
			}
			else
			{
				Rule.ForegroundColor = null;
			}
		}

		private void OnCancel()
		{
			OnClosing();
			RaiseCloseRequest(false);
		}

		/// <summary>
		/// The flag is set before the color. If the rule's color equals the field's current value,
		/// the ForegroundColor setter does nothing, and without the explicit flag the color would
		/// be left unmanaged. A null rule color leaves both flag and color at their current values.
		/// </summary>
		private void OnLoad()
		{
			if (Rule.ForegroundColor.HasValue)
			{
				IsForegroundColorManaged = true;
				ForegroundColor = Rule.ForegroundColor.Value;
			}

			if (Rule.BackgroundColor.HasValue)
			{
				IsBackgroundColorManaged = true;
				BackgroundColor = Rule.BackgroundColor.Value;
			}
		}

		/// <summary>
		/// Gives every item the widest measured width. For example, [40, 65, 52] becomes [65, 65,
		/// 65]. Each indexed write replaces one item and raises the collection's change
		/// notification.
		/// </summary>
		private void RecomputeProcessItemsWidth()
		{
			double maxSize = _processItemsWidth.Max();

			for (int i = 0; i < _processItemsWidth.Count; i++)
				_processItemsWidth[i] = maxSize;
		}

		private void RecomputeAreaItemsWidth()
		{
			double maxSize = _areaItemsWidth.Max();

			for (int i = 0; i < _areaItemsWidth.Count; i++)
				_areaItemsWidth[i] = maxSize;
		}

		private void RecomputeCategoryItemsWidth()
		{
			double maxSize = _categoryItemsWidth.Max();

			for (int i = 0; i < _categoryItemsWidth.Count; i++)
				_categoryItemsWidth[i] = maxSize;
		}

		private void RecomputeLevelItemsWidth()
		{
			double maxSize = _levelItemsWidth.Max();

			for (int i = 0; i < _levelItemsWidth.Count; i++)
				_levelItemsWidth[i] = maxSize;
		}

		private void RecomputeEventIDItemsWidth()
		{
			double maxSize = _eventIDItemsWidth.Max();

			for (int i = 0; i < _eventIDItemsWidth.Count; i++)
				_eventIDItemsWidth[i] = maxSize;
		}

		/// <summary>
		/// Builds a fresh list so the caller's available choices are never marked. Copies start
		/// unselected, and each rule entry then selects its match by exact name. Example: available
		/// {A, B} with rule {B, C} gives A unselected, B selected, and C appended.
		/// </summary>
		private static void SetRuleElementsList(IList<FilterChoice> availableChoices, IEnumerable<string> existingChoices, out List<FilterChoice> destinationChoices)
		{
			destinationChoices = availableChoices.Select(fc => new FilterChoice() { ItemName = fc.ItemName, IsSelected = false }).ToList();

			foreach (string ruleElement in existingChoices)
			{
				FilterChoice fc = destinationChoices.FirstOrDefault(choice => choice.ItemName == ruleElement);

				if (fc != null)
					fc.IsSelected = true;
				else
					destinationChoices.Add(new FilterChoice() { ItemName = ruleElement });
			}
		}

		/// <summary>
		/// Reads Rule.Processes, so Rule must already be set. The list is replaced without a change
		/// notification, so it needs to be set before the view binds to it.
		/// </summary>
		public void SetProcessesList(IList<FilterChoice> processesList)
		{
			SetRuleElementsList(processesList, Rule.Processes, out var theProcessesList);
			ProcessesList = theProcessesList;
		}

		public void SetAreasList(IList<FilterChoice> areasList)
		{
			SetRuleElementsList(areasList, Rule.Areas, out var theAreasList);
			AreasList = theAreasList;
		}

		public void SetCategoriesList(IList<FilterChoice> categoriesList)
		{
			SetRuleElementsList(categoriesList, Rule.Categories, out var theCategoriesList);
			CategoriesList = theCategoriesList;
		}

		public void SetLevelsList(IList<FilterChoice> levelsList)
		{
			SetRuleElementsList(levelsList, Rule.Levels, out var theLevelsList);
			LevelsList = theLevelsList;
		}

		/// <summary>
		/// Reads the rule's EventIDs, but the result is stored in EventsList, which is also the
		/// list that the OK predicate and CopyDataToRule read.
		/// </summary>
		public void SetEventIDsList(IList<FilterChoice> eventIDsList)
		{
			SetRuleElementsList(eventIDsList, Rule.EventIDs, out var theEventsList);
			EventsList = theEventsList;
		}
		#endregion
	}
}
