/*
 * Holds a width, a WPF brush, explanatory text and a start time as settable properties.
 */
namespace ULSDeobfuscator
{
    public class TimelineInfo : Rennolix.MvvmHelpers.BaseNotifyableObject
    {
        /// <summary>
        /// These auto-properties raise no change notifications themselves.
        /// </summary>
        public double Width { get; set; }
        public System.Windows.Media.Brush Brush { get; set; }
        public string Explanation { get; set; }
        public System.DateTime StartTime { get; set; }
    }
}
