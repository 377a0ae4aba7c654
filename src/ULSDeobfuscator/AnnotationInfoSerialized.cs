/*
 * Flattens an annotation and its associated log entry's message and day into settable properties,
 * and rebuilds an annotation from them.
 */
using System;

namespace ULSDeobfuscator
{
	public class AnnotationInfoSerialized
	{
		public string Annotation { get; set; }
		public DateTime DateTime { get; set; }
		public string LogText { get; set; }
		public int Version { get; set; } = 1;

		public AnnotationInfoSerialized() { }
		public AnnotationInfoSerialized(AnnotationInfo ai)
		{
			Annotation = ai.Annotation;
			LogText = ai.AssociatedEntry.Message;
			DateTime = ai.AssociatedEntry.Day;
		}

		public AnnotationInfo ToAnnotationInfo()
		{
			// Only the annotation text is restored here; the associated entry is not set.
			return new AnnotationInfo { Annotation = Annotation };
		}
	}
}
