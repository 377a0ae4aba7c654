/*
 * Filters and highlights by each log entry's Level; the highlight rule matches that single level
 * and is named with the callback's prefix followed by the level.
 */
using System.Collections.Generic;

namespace ULSDeobfuscator
{
    public class LevelLogColumnViewModel : AbstractLogColumnViewModel
    {
        protected override string ExtractName(LogEntry le)
        {
            return le.Level;
        }

        protected override ColorRule CreateColorRule(LogEntry le)
        {
            string level = ExtractName(le);
            return new ColorRule
            {
                Levels = new List<string> { level },
                Name = ColumnCallback.HighlightRulePrefix + level
            };
        }
    }
}
