/*
 * Filters and highlights by each log entry's Area; the highlight rule matches that single area and
 * is named with the callback's prefix followed by the area.
 */
using System.Collections.Generic;

namespace ULSDeobfuscator
{
    public class AreaLogColumnViewModel : AbstractLogColumnViewModel
    {
        protected override string ExtractName(LogEntry le)
        {
            return le.Area;
        }

        protected override ColorRule CreateColorRule(LogEntry le)
        {
            string area = ExtractName(le);
            return new ColorRule
            {
                Areas = new List<string> { area },
                Name = ColumnCallback.HighlightRulePrefix + area
            };
        }
    }
}
