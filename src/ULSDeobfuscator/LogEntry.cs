using System;
using System.Windows.Media;
using Rennolix.MvvmHelpers;

namespace ULSDeobfuscator
{
	/// <summary>
	/// One entry of a ULS log, with the colours its row is shown in.
	/// </summary>
	public class LogEntry : BaseNotifyableObject
	{
		private Brush _foreground;
		private Brush _background;

		public DateTime Day { get; set; }
		public string Process { get; set; }
		public string Area { get; set; }
		public string Category { get; set; }
		public string EventID { get; set; }
		public string Level { get; set; }
		public string Message { get; set; }
		public string Correlation { get; set; }
		/// <summary>
		/// The message was continued over several lines of the file.
		/// </summary>
		public bool IsMultiLine { get; set; }

		public Brush Foreground
		{
			get => _foreground;
			set
			{
				if (_foreground != value)
				{
					_foreground = value;
					OnPropertyChanged(nameof(Foreground));
				}
			}
		}

		public Brush Background
		{
			get => _background;
			set
			{
				if (_background != value)
				{
					_background = value;
					OnPropertyChanged(nameof(Background));
				}
			}
		}
	}
}
