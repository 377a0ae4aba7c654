namespace ULSDeobfuscator
{
	/// <summary>
	/// A note written on a log entry.
	/// </summary>
	public class AnnotationInfo
	{
		public string Annotation { get; set; }
		public LogEntry AssociatedEntry { get; set; }
	}
}
