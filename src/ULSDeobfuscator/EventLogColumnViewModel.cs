/*
 * Filters and highlights by each log entry's EventID; the highlight rule matches that single event
 * ID and is named with the callback's prefix followed by the ID.
 */
using System.Collections.Generic;

namespace ULSDeobfuscator
{
    public class EventLogColumnViewModel : AbstractLogColumnViewModel
    {
        protected override string ExtractName(LogEntry le)
        {
            return le.EventID;
        }

        protected override ColorRule CreateColorRule(LogEntry le)
        {
            string eventId = ExtractName(le);
            return new ColorRule
            {
                EventIDs = new List<string> { eventId },
                Name = ColumnCallback.HighlightRulePrefix + eventId
            };
        }
    }
}
