/*
 * Filters and highlights by each log entry's Category; the highlight rule matches that single
 * category and is named with the callback's prefix followed by the category.
 */
using System.Collections.Generic;

namespace ULSDeobfuscator
{
    public class CategoryLogColumnViewModel : AbstractLogColumnViewModel
    {
        protected override string ExtractName(LogEntry le)
        {
            return le.Category;
        }

        protected override ColorRule CreateColorRule(LogEntry le)
        {
            string category = ExtractName(le);
            return new ColorRule
            {
                Categories = new List<string> { category },
                Name = ColumnCallback.HighlightRulePrefix + category
            };
        }
    }
}
