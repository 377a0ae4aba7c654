/*
 * Backs the dialog that lists color rules, where the user can add, edit, delete and reorder them,
 * and closes with true on OK or false on Cancel. Rules holds one wrapper per rule, and each
 * wrapper points back here to read the default colors. Adding and editing open a separate edit
 * dialog, resolved through ServiceRegistry, that is fed the value lists supplied by the Set…List
 * methods. An edit works on a clone that is copied back only when accepted. Window placement and
 * column widths are read from and written to App.GlobalSettings directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Rennolix.MvvmHelpers;

namespace ULSDeobfuscator
{
    public class ManageColorRulesViewModel : BaseViewModel
    {
        /// <summary>
        /// These five lists hold name-only copies of the column choices, and the same instances are
        /// passed to every edit dialog this class creates.
        /// </summary>
        private readonly List<FilterChoice> _processesList = new List<FilterChoice>();
        private readonly List<FilterChoice> _areasList = new List<FilterChoice>();
        private readonly List<FilterChoice> _categoriesList = new List<FilterChoice>();
        private readonly List<FilterChoice> _levelsList = new List<FilterChoice>();
        private readonly List<FilterChoice> _eventIDsList = new List<FilterChoice>();
        private ColorRuleViewModel _currentRule;
        /// <summary>
        /// Tracked apart from CurrentRule: the move commands use the index, while edit and delete
        /// use the rule, so the two must describe the same row.
        /// </summary>
        private int _currentRuleIndex;
        private Color _defaultForegroundColor;
        private Color _defaultBackgroundColor;
        private Color _highlightForegroundColor;
        private Color _highlightBackgroundColor;

        public ICommand OKCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand AddCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand MoveRuleUpCommand { get; private set; }
        public ICommand MoveRuleDownCommand { get; private set; }

        /// <summary>
        /// The command guards read Rules only when evaluated, so building Rules last is fine. With
        /// three rules, up is enabled at index 1 and 2, and down at index 0 and 1.
        /// </summary>
        public ManageColorRulesViewModel(IEnumerable<ColorRule> initialRules)
        {
            OKCommand = new ExecutableCommand(OnOK);
            CancelCommand = new ExecutableCommand(OnCancel);
            AddCommand = new ExecutableCommand(OnAddRule);
            EditCommand = new ConditionalCommand(OnEditRule, () => _currentRule != null);
            DeleteCommand = new ConditionalCommand(OnDeleteRule, () => _currentRule != null);
            MoveRuleUpCommand = new ConditionalCommand(OnMoveUpRule, () => _currentRule != null && CurrentRuleIndex > 0);
            MoveRuleDownCommand = new ConditionalCommand(OnMoveDownRule, () => _currentRule != null && CurrentRuleIndex < (Rules.Count - 1));
            Rules = new ObservableCollection<ColorRuleViewModel>(initialRules.Select(r => new ColorRuleViewModel { Rule = r, Parent = this }));
        }

        public ColorRuleViewModel CurrentRule
        {
            get { return _currentRule; }
            set
            {
                // Compares by reference, so selecting a different wrapper always notifies.
                if (!ReferenceEquals(_currentRule, value))
                {
                    _currentRule = value;
                    OnPropertyChanged("CurrentRule");
                }
            }
        }

        public int CurrentRuleIndex
        {
            get { return _currentRuleIndex; }
            set
            {
                if (_currentRuleIndex != value)
                {
                    _currentRuleIndex = value;
                    OnPropertyChanged("CurrentRuleIndex");
                }
            }
        }

        public ObservableCollection<ColorRuleViewModel> Rules { get; private set; }

        private void OnClosing()
        {
        }

        private void OnOK()
        {
            OnClosing();
            RaiseCloseRequest(true);
        }

        private void OnCancel()
        {
            OnClosing();
            RaiseCloseRequest(false);
        }

        private void OnDeleteRule()
        {
            // The guard keeps CurrentRule non-null here, and the wrapper is removed by reference.
            Rules.Remove(CurrentRule);
        }

        private void OnMoveUpRule()
        {
            // Moves the item only; for example, index 2 goes to 1. CurrentRuleIndex itself is not
            // changed here.
            Rules.Move(CurrentRuleIndex, CurrentRuleIndex - 1);
        }

        private void OnMoveDownRule()
        {
            Rules.Move(CurrentRuleIndex, CurrentRuleIndex + 1);
        }

        public void SetProcessesList(IEnumerable<FilterChoice> processesList)
        {
            // Scoping the results
            _processesList.Clear();
            // Each call replaces the earlier contents with fresh name-only choices, so selections
            // made in an edit dialog never touch the column's own choices.
            _processesList.AddRange(processesList.Select(fc => new FilterChoice { ItemName = fc.ItemName }));
            // The ColorRule.AnyW3wp entry is appended after the names seen, so the process list
            // offers one more choice than the column has.
            _processesList.Add(new FilterChoice { ItemName = ColorRule.AnyW3wp });
        }

        public void SetAreasList(IEnumerable<FilterChoice> areasList)
        {
            // Scoping the results
            _areasList.Clear();
            // Same as the process list, but with no extra entry appended.
            _areasList.AddRange(areasList.Select(fc => new FilterChoice { ItemName = fc.ItemName }));
        }

        public void SetCategoriesList(IEnumerable<FilterChoice> categoriesList)
        {
            // Scoping the results
            _categoriesList.Clear();
            _categoriesList.AddRange(categoriesList.Select(fc => new FilterChoice { ItemName = fc.ItemName }));
        }

        public void SetLevelsList(IEnumerable<FilterChoice> levelsList)
        {
            // Scoping the results
            _levelsList.Clear();
            _levelsList.AddRange(levelsList.Select(fc => new FilterChoice { ItemName = fc.ItemName }));
        }

        public void SetEventIDsList(IEnumerable<FilterChoice> eventIDsList)
        {
            // Scoping the results
            _eventIDsList.Clear();
            _eventIDsList.AddRange(eventIDsList.Select(fc => new FilterChoice { ItemName = fc.ItemName }));
        }

        /// <summary>
        /// The new rule reaches Rules only when the dialog returns true; false or no result
        /// discards it.
        /// </summary>
        private void OnAddRule()
        {
            // Create a new rule, show the Edit panel to fill in, then create it, if needed
            var newCr = new ColorRule();
            var eVM = CreateEditColorRuleViewModel(newCr);
            eVM.Title = "Create new color rule";
            var result = ServiceRegistry.Resolve<IUIVisualizer>().ShowDialog("EditColorRule", eVM);
            if (result == true)
            {
                // Add a view-rule and make it current
                var vrToAdd = new ColorRuleViewModel { Rule = newCr, Parent = this };
                Rules.Add(vrToAdd);
                // Making it current selects the new row and enables the edit, delete and move
                // guards for it.
                CurrentRule = vrToAdd;
            }
        }

        private void OnEditRule()
        {
            // Duplicate the rule first
            var ruleEditing = CurrentRule.Rule.Clone();
            var eVM = CreateEditColorRuleViewModel(ruleEditing);
            eVM.Title = "Edit the color rule";
            var result = ServiceRegistry.Resolve<IUIVisualizer>().ShowDialog("EditColorRule", eVM);
            if (result == true)
            {
                // Copy back the duplicated rule
                ruleEditing.CopyTo(CurrentRule.Rule);
                // The wrapper does not observe the rule, so its summaries and colors must be
                // re-announced.
                CurrentRule.RefreshUI();
            }
        }

        /// <summary>
        /// The default colors are Color structs copied at creation, so changing them later does not
        /// reach a dialog that is already open.
        /// </summary>
        private EditColorRuleViewModel CreateEditColorRuleViewModel(ColorRule cr)
        {
            var evm = new EditColorRuleViewModel { Rule = cr };
            evm.SetProcessesList(_processesList);
            evm.SetAreasList(_areasList);
            evm.SetCategoriesList(_categoriesList);
            evm.SetLevelsList(_levelsList);
            evm.SetEventIDsList(_eventIDsList);
            evm.DefaultForegroundColor = DefaultForegroundColor;
            evm.DefaultBackgroundColor = DefaultBackgroundColor;
            return evm;
        }

        /// <summary>
        /// Window placement has no local field: reads and writes go straight to App.GlobalSettings,
        /// and a notification is raised only when this setter changes the stored value, compared
        /// exactly as a double.
        /// </summary>
        public double WindowHeight
        {
            get { return App.GlobalSettings.ManageColorRulesWindowHeight; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesWindowHeight != value)
                {
                    App.GlobalSettings.ManageColorRulesWindowHeight = value;
                    OnPropertyChanged("WindowHeight");
                }
            }
        }

        public double WindowWidth
        {
            get { return App.GlobalSettings.ManageColorRulesWindowWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesWindowWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesWindowWidth = value;
                    OnPropertyChanged("WindowWidth");
                }
            }
        }

        public double WindowLeft
        {
            get { return App.GlobalSettings.ManageColorRulesWindowLeft; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesWindowLeft != value)
                {
                    App.GlobalSettings.ManageColorRulesWindowLeft = value;
                    OnPropertyChanged("WindowLeft");
                }
            }
        }

        public double WindowTop
        {
            get { return App.GlobalSettings.ManageColorRulesWindowTop; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesWindowTop != value)
                {
                    App.GlobalSettings.ManageColorRulesWindowTop = value;
                    OnPropertyChanged("WindowTop");
                }
            }
        }

        /// <summary>
        /// The column widths follow the same pass-through pattern, one setting per grid column.
        /// </summary>
        public double NameColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesNameWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesNameWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesNameWidth = value;
                    OnPropertyChanged("NameColumnWidth");
                }
            }
        }

        public double ColorColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesColorWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesColorWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesColorWidth = value;
                    OnPropertyChanged("ColorColumnWidth");
                }
            }
        }

        public double ProcessColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesProcessWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesProcessWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesProcessWidth = value;
                    OnPropertyChanged("ProcessColumnWidth");
                }
            }
        }

        public double AreaColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesAreaWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesAreaWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesAreaWidth = value;
                    OnPropertyChanged("AreaColumnWidth");
                }
            }
        }

        public double CategoryColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesCategoryWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesCategoryWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesCategoryWidth = value;
                    OnPropertyChanged("CategoryColumnWidth");
                }
            }
        }

        public double LevelColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesLevelWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesLevelWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesLevelWidth = value;
                    OnPropertyChanged("LevelColumnWidth");
                }
            }
        }

        public double EventColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesEventWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesEventWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesEventWidth = value;
                    OnPropertyChanged("EventColumnWidth");
                }
            }
        }

        public double MessageColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesMessageWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesMessageWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesMessageWidth = value;
                    OnPropertyChanged("MessageColumnWidth");
                }
            }
        }

        public double CorrelationColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesCorrelationWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesCorrelationWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesCorrelationWidth = value;
                    OnPropertyChanged("CorrelationColumnWidth");
                }
            }
        }

        public double MultiLineColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesMultiLineWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesMultiLineWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesMultiLineWidth = value;
                    OnPropertyChanged("MultiLineColumnWidth");
                }
            }
        }

        public double PersistentColumnWidth
        {
            get { return App.GlobalSettings.ManageColorRulesPersistentWidth; }
            set
            {
                if (App.GlobalSettings.ManageColorRulesPersistentWidth != value)
                {
                    App.GlobalSettings.ManageColorRulesPersistentWidth = value;
                    OnPropertyChanged("PersistentColumnWidth");
                }
            }
        }

        /// <summary>
        /// Rules without their own foreground color show this default, so every wrapper
        /// re-announces its colors before this property's own notification.
        /// </summary>
        public Color DefaultForegroundColor
        {
            get { return _defaultForegroundColor; }
            set
            {
                if (_defaultForegroundColor != value)
                {
                    _defaultForegroundColor = value;
                    InformRuleColorChange();
                    OnPropertyChanged("DefaultForegroundColor");
                }
            }
        }

        /// <summary>
        /// Works the same way as the foreground default, for rules without their own background
        /// color.
        /// </summary>
        public Color DefaultBackgroundColor
        {
            get { return _defaultBackgroundColor; }
            set
            {
                if (_defaultBackgroundColor != value)
                {
                    _defaultBackgroundColor = value;
                    InformRuleColorChange();
                    OnPropertyChanged("DefaultBackgroundColor");
                }
            }
        }

        /// <summary>
        /// Unlike the defaults, a change to the highlight colors is only stored and announced; no
        /// rule wrapper is notified.
        /// </summary>
        public Color HighlightForegroundColor
        {
            get { return _highlightForegroundColor; }
            set
            {
                if (_highlightForegroundColor != value)
                {
                    _highlightForegroundColor = value;
                    OnPropertyChanged("HighlightForegroundColor");
                }
            }
        }

        public Color HighlightBackgroundColor
        {
            get { return _highlightBackgroundColor; }
            set
            {
                if (_highlightBackgroundColor != value)
                {
                    _highlightBackgroundColor = value;
                    OnPropertyChanged("HighlightBackgroundColor");
                }
            }
        }

        /// <summary>
        /// Each wrapper raises its ForegroundColor and BackgroundColor changes, because those
        /// values fall back to the defaults here.
        /// </summary>
        private void InformRuleColorChange()
        {
            foreach (var r in Rules)
            {
                r.InformColorChange();
            }
        }
    }
}
