using System.Collections.Generic;

namespace ULSDeobfuscator
{
    /// <summary>
    /// Filters and highlights by each log entry's Process; the highlight rule matches that single
    /// process and is named with the callback's prefix followed by the process.
    /// </summary>
    public class ProcessLogColumnViewModel : AbstractLogColumnViewModel
    {
        protected override string ExtractName(LogEntry le)
        {
            return le.Process;
        }

        protected override ColorRule CreateColorRule(LogEntry le)
        {
            string process = ExtractName(le);
            return new ColorRule
            {
                Processes = new List<string> { process },
                Name = ColumnCallback.HighlightRulePrefix + process
            };
        }
    }
}
