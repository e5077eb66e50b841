// Stand-in for the outside slider control `gTrackBar` (no registry serves it). Only the members the
// snipping program (010) calls; the sliding itself is the standard WinForms TrackBar's, and the
// look settings are kept as set.
using System.Drawing;
using System.Windows.Forms;

namespace gTrackBar.Layout
{
	public class DefaultTrackBarThumbTextSizeScheme
	{
		public Font ThumbTextFont { get; set; }
		public int ThumbTextHeight { get; set; }
		public int ThumbTextWidth { get; set; }
	}

	public class TrackBarColorScheme
	{
		public Color ThumbBottomColorFirst { get; set; } = SystemColors.ControlDark;
	}
}

namespace gTrackBar.Behaviors
{
	public enum MouseWheelBehavior { Normal, Accelerated }

	public class TrackBarMouseWheelBehavior
	{
		public MouseWheelBehavior AlteredValueBehavior { get; set; }
		public Keys AlteringMouseWheelKeys { get; set; }
		public MouseWheelBehavior BaseValueBehavior { get; set; }
	}

	public class TrackBarRotateParts
	{
		public TrackBarMouseWheelBehavior TrackMouseWheelBehavior { get; set; } = new TrackBarMouseWheelBehavior ();
	}
}

namespace gTrackBar
{
	using global::gTrackBar.Behaviors;
	using global::gTrackBar.Layout;

	public class gTrackBar : System.Windows.Forms.TrackBar
	{
		bool showTicks = true;

		public gTrackBar ()
		{
			AutoSize = false;
		}

		public bool ShowTicks {
			get { return showTicks; }
			set { showTicks = value; TickStyle = value ? TickStyle.BottomRight : TickStyle.None; }
		}

		// Whether the value is written on the thumb.
		public bool ShowValue { get; set; } = true;
		// Whether the thumb is drawn merged into the track.
		public bool Merge { get; set; }

		public DefaultTrackBarThumbTextSizeScheme BaseThumbTextSizeScheme { get; set; } = new DefaultTrackBarThumbTextSizeScheme ();
		public DefaultTrackBarThumbTextSizeScheme LitThumbTextSizeScheme { get; set; } = new DefaultTrackBarThumbTextSizeScheme ();
		public DefaultTrackBarThumbTextSizeScheme PressedThumbTextSizeScheme { get; set; } = new DefaultTrackBarThumbTextSizeScheme ();
		public DefaultTrackBarThumbTextSizeScheme ThumbTextSizeScheme { get; set; } = new DefaultTrackBarThumbTextSizeScheme ();
		public TrackBarRotateParts RotateParts { get; } = new TrackBarRotateParts ();
		public TrackBarColorScheme TrackColorScheme { get; } = new TrackBarColorScheme ();
		public Color ThumbDownBorderColor { get; set; }
		public Color ThumbLitBorderColor { get; set; }
		public Color ThumbSelectedBorderColor { get; set; }
		public Brush ThumbTextBrush { get; set; }
	}
}
