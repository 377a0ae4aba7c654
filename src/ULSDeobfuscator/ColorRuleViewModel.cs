/*
 * Wraps one ColorRule for the rule list, turning its value lists into comma-joined summaries and
 * resolving unset colors to the parent dialog's defaults. Summaries and colors are computed on
 * every read, so RefreshUI and InformColorChange only raise notifications that make bindings read
 * them again.
 */
using System.Linq;
using System.Windows.Media;
using Rennolix.MvvmHelpers;

namespace ULSDeobfuscator
{
    public class ColorRuleViewModel : BaseNotifyableObject
    {
        public ColorRule Rule { get; set; }

        public ManageColorRulesViewModel Parent { get; set; }

        public string ProcessSummary
        {
            get { return string.Join(", ", Rule.Processes.ToArray());}
        }

        public string AreaSummary
        {
            get { return string.Join(", ", Rule.Areas.ToArray()); }
        }

        public string CategorySummary
        {
            get { return string.Join(", ", Rule.Categories.ToArray()); }
        }

        public string LevelSummary
        {
            get { return string.Join(", ", Rule.Levels.ToArray()); }
        }

        public string EventIDSummary
        {
            get { return string.Join(", ", Rule.EventIDs.ToArray()); }
        }

        public Color ForegroundColor
        {
            // A rule color of null falls back to Parent's default, so Parent must be set before
            // this is read.
            get { return Rule.ForegroundColor ?? Parent.DefaultForegroundColor; }
        }

        public Color BackgroundColor
        {
            get { return Rule.BackgroundColor ?? Parent.DefaultBackgroundColor; }
        }

        /// <summary>
        /// Call this after the wrapped rule's contents change in place, since the wrapper does not
        /// observe the rule itself.
        /// </summary>
        public void RefreshUI()
        {
            // The rule's own fields are shown through Rule, so it is announced too.
            OnPropertyChanged("Rule");
            OnPropertyChanged("ProcessSummary");
            OnPropertyChanged("AreaSummary");
            OnPropertyChanged("CategorySummary");
            OnPropertyChanged("LevelSummary");
            OnPropertyChanged("EventIDSummary");
            InformColorChange();
        }

        public void InformColorChange()
        {
            OnPropertyChanged("ForegroundColor");
            OnPropertyChanged("BackgroundColor");
        }
    }
}
