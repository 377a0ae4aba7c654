/*
 * Checks that the serialized form of a note keeps its text and the message and time of its entry,
 * and turns back into a note with the same text.
 */
using System;
using Xunit;

namespace ULSDeobfuscator.Tests
{
	public class AnnotationInfoSerializedTests
	{
		[Fact]
		public void CarriesAnnotationMessageAndTimeAndGivesTheAnnotationBack()
		{
			var day = new DateTime(2013, 4, 15, 10, 0, 0);
			var ai = new AnnotationInfo { Annotation = "look here", AssociatedEntry = new LogEntry { Day = day, Message = "Access denied" } };

			var serialized = new AnnotationInfoSerialized(ai);

			Assert.Equal("look here", serialized.Annotation);
			Assert.Equal("Access denied", serialized.LogText);
			Assert.Equal(day, serialized.DateTime);
			Assert.Equal("look here", serialized.ToAnnotationInfo().Annotation);
		}
	}
}
