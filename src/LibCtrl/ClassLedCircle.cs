/*
 * Draws a round, anti-aliased LED with a caption to its right. The Caption and Colore setters
 * store the value and then post a repaint to the control's own thread, so OnPaint draws the latest
 * stored values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace LibCtrl
{
	/// <summary>
	/// Round LED with a caption on its right. Colore and Caption can be set from any thread.
	/// </summary>
	public class ClassLedCircle : Control
	{
		private string _caption = "";
		private Color _colore = Color.Gray;

		public ClassLedCircle()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			Size = new Size(90, 16);
		}

		public string Caption
		{
			get { return _caption; }
			set { _caption = value; Ridisegna(); }
		}

		public Color Colore
		{
			get { return _colore; }
			set { _colore = value; Ridisegna(); }
		}

		private void Ridisegna()
		{
			try
			{
				// Before the handle exists nothing is posted, and the first paint shows the stored
				// values anyway.
				if (IsHandleCreated)
				{
					BeginInvoke(new MethodInvoker(Invalidate));
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				// The circle's diameter follows the height: at the default 16 it is 13 pixels,
				// drawn at (1,1), and the caption starts at x = 17.
				int d = Height - 3;
				e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				using (var b = new SolidBrush(_colore))
				{
					e.Graphics.FillEllipse(b, 1, 1, d, d);
				}
				e.Graphics.DrawEllipse(Pens.DimGray, 1, 1, d, d);
				TextRenderer.DrawText(e.Graphics, _caption, Font, new Point(d + 4, 0), ForeColor);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}
	}
}
