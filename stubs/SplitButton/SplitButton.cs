// Stand-in for the outside `wyDay.Controls.SplitButton` (no registry serves it): a button whose
// right-hand part, SplitterWidth pixels past the split line, opens SplitMenuStrip below it; a click
// on the rest is a normal click. Only the members the snipping program (010) calls.
using System.Drawing;
using System.Windows.Forms;

namespace wyDay.Controls
{
	public class SplitButton : Button
	{
		const int ArrowPart = 18;

		public ContextMenuStrip SplitMenuStrip { get; set; }
		public int SplitterWidth { get; set; } = 1;

		// The items of the drop-down menu (none while no menu is set).
		public ToolStripItemCollection DropDownItems {
			get { return (SplitMenuStrip ?? (SplitMenuStrip = new ContextMenuStrip ())).Items; }
		}

		bool InArrowPart (Point p)
		{
			return SplitMenuStrip != null && p.X >= Width - ArrowPart - SplitterWidth;
		}

		protected override void OnMouseDown (MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && InArrowPart (e.Location)) {
				SplitMenuStrip.Show (this, new Point (0, Height));
				return;
			}
			base.OnMouseDown (e);
		}

		protected override void OnMouseUp (MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && InArrowPart (e.Location))
				return;
			base.OnMouseUp (e);
		}

		protected override void OnPaint (PaintEventArgs e)
		{
			base.OnPaint (e);
			if (SplitMenuStrip == null)
				return;
			int x = Width - ArrowPart - SplitterWidth;
			using (var pen = new Pen (ForeColor))
				e.Graphics.DrawLine (pen, x, 4, x, Height - 5);
			int cx = Width - ArrowPart / 2 - 1, cy = Height / 2;
			using (var brush = new SolidBrush (ForeColor))
				e.Graphics.FillPolygon (brush, new [] { new Point (cx - 4, cy - 2), new Point (cx + 4, cy - 2), new Point (cx, cy + 2) });
		}
	}
}
