/*
 * Progress bar drawn by hand with double buffering. Value is clamped to 0..100 and may be set from
 * any thread. The setter only stores the number and posts a repaint, and OnPaint fills the
 * matching share of the width.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace SPB
{
	/// <summary>
	/// Flicker-free progress bar from 0 to 100. Value may be set from any thread.
	/// </summary>
	public class SmoothProgressBar : Control
	{
		private int _value;

		public SmoothProgressBar()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			ForeColor = Color.SteelBlue;
		}

		public int Value
		{
			get { return _value; }
			set
			{
				try
				{
					// Out-of-range input is clamped, so 150 is stored as 100 and -5 as 0.
					_value = Math.Max(0, Math.Min(100, value));
					// Before the handle exists BeginInvoke would fail. The value is only stored
					// then, and the first paint shows it.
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
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (var b = new SolidBrush(ForeColor))
			{
				// Width is multiplied before dividing, so integer math keeps precision. With Width
				// 300 and Value 40 the bar is 12000 / 100 = 120 pixels wide.
				e.Graphics.FillRectangle(b, 0, 0, Width * _value / 100, Height);
			}
			e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
		}
	}
}
