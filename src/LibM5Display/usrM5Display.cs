/*
 * Draws the device's 20×5 LCD and forwards keys to it over a TCP connection of its own.
 * CicloDisplay, on a background thread, connects to m5Ip. Each round it sends the queued key
 * commands joined by ';' with "DISP?" at the end on one line, reads one answer line, and turns the
 * last part into the display rows. Invia queues keys only while connected and enabled, and it
 * wakes the loop through sveglia. StartTh and StopTh start and stop the thread. MemorizzaM5IP
 * closes the current connection so the loop reconnects to the new address.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5Display
{
	/// <summary>
	/// The device's display: read with DISP? over its own connection and drawn like an LCD; keys go back as KEY=n / CHR=c.
	/// </summary>
	public class usrM5Display : UserControl
	{
		public enum enumZoomDislpaly { Zoom, Strecth }

		/// <summary>
		/// The LCD grid in logical units (240×100); painting scales it to AreaDisplay.
		/// </summary>
		public const int Colonne = 20, Righe = 5, Cella_W = 12, Cella_H = 20;
		public bool EseguiSendDiplay = true;
		public string[] RigheDisplay = new string[0];
		public bool Connesso;

		private enumZoomDislpaly _zoom;
		private string m5Ip = "";
		private Thread th;
		private volatile bool runTh;
		private TcpClient client;
		private readonly ConcurrentQueue<string> coda = new ConcurrentQueue<string>();
		private readonly AutoResetEvent sveglia = new AutoResetEvent(false);
		private bool statistiche;
		private double refreshSec;
		private long msRound;
		private readonly Font fontLcd = new Font(FontFamily.GenericMonospace, 18F, GraphicsUnit.Pixel);

		public usrM5Display()
		{
			SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			TabStop = true;
			BackColor = Color.FromArgb(150, 190, 60);
			ForeColor = Color.FromArgb(20, 30, 10);
		}

		public enumZoomDislpaly ZoomDislpaly
		{
			get { return _zoom; }
			set
			{
				_zoom = value;
				Ridisegna();
			}
		}

		/// <summary>
		/// Where the LCD is drawn: the whole panel (Strecth) or the largest rectangle of the LCD's proportions, centred (Zoom).
		/// </summary>
		public Rectangle AreaDisplay
		{
			get
			{
				Rectangle r = ClientRectangle;
				if (_zoom == enumZoomDislpaly.Strecth)
				{
					return r;
				}
				int w = Colonne * Cella_W, h = Righe * Cella_H;
				// With a 480×300 panel, k = min(2, 3) = 2, giving a 480×200 rectangle at (0, 50).
				double k = Math.Min((double)r.Width / w, (double)r.Height / h);
				w = (int)(w * k);
				h = (int)(h * k);
				return new Rectangle((r.Width - w) / 2, (r.Height - h) / 2, w, h);
			}
		}

		public static int CodiceTasto(Keys k)
		{
			switch (k & Keys.KeyCode)
			{
				case Keys.Up: return 1;
				case Keys.Right: return 2;
				case Keys.Return: return 3;
				case Keys.Down: return 4;
				case Keys.Left: return 5;
				case Keys.Escape: return 6;
				case Keys.F1: case Keys.F2: case Keys.F3: case Keys.F4: case Keys.F5:
					// F1–F5 give codes 7–11.
					return 7 + (k & Keys.KeyCode) - Keys.F1;
			}
			return 0;
		}

		public void formM5conn_Key(Keys k)
		{
			try
			{
				int n = CodiceTasto(k);
				if (n > 0)
				{
					Invia("KEY=" + n);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public void formM5conn_KeyPress(KeyPressEventArgs e)
		{
			try
			{
				// Control characters, DEL and ';' are not sent, since ';' separates commands on
				// the line.
				if (e.KeyChar >= ' ' && e.KeyChar != ';' && e.KeyChar != (char)127)
				{
					Invia("CHR=" + e.KeyChar);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public void setValTasti(int a, int tasto)
		{
			try
			{
				// The key code is sent as given.
				Invia("KEY=" + tasto);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		private void Invia(string cmd)
		{
			// Keys pressed while disconnected or disabled are dropped.
			if (EseguiSendDiplay && Connesso)
			{
				coda.Enqueue(cmd);
				// Wakes the loop from its 250 ms wait so the key goes out at once.
				sveglia.Set();
			}
		}

		public void MemorizzaM5IP(string ip)
		{
			try
			{
				m5Ip = ip;
				// Closing the client ends the current loop, which reconnects to the new address.
				Chiudi();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public void StartTh(string caller)
		{
			try
			{
				// Only one display thread runs at a time.
				if (th != null && th.IsAlive)
				{
					return;
				}
				runTh = true;
				th = new Thread(CicloDisplay) { IsBackground = true, Name = "usrM5Display " + caller };
				th.Start();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public void StopTh()
		{
			try
			{
				runTh = false;
				// Wakes any wait so the loop sees runTh false; Join then gives it up to 2 s to
				// end.
				sveglia.Set();
				Chiudi();
				if (th != null)
				{
					th.Join(2000);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		public bool ToggleStatistics()
		{
			try
			{
				statistiche = !statistiche;
				Ridisegna();
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return statistiche;
		}

		private void Chiudi()
		{
			TcpClient c = client;
			// client is cleared first, so the loop's client == c check fails even if its read has
			// not yet failed.
			client = null;
			if (c != null)
			{
				c.Close();
			}
		}

		/// <summary>
		/// Connects, then sends the queued keys and DISP? on one line about every 250 ms; reconnects after an error.
		/// </summary>
		private void CicloDisplay()
		{
			Stopwatch swSec = Stopwatch.StartNew();
			int nRefresh = 0;
			while (runTh)
			{
				TcpClient c = null;
				try
				{
					// "host[:port]", with port 5000 by default. An address that cannot connect
					// fails here, and the loop retries after 1 s.
					string[] hp = m5Ip.Split(':');
					c = new TcpClient();
					if (!c.ConnectAsync(hp[0], hp.Length > 1 ? int.Parse(hp[1]) : 5000).Wait(3000))
					{
						throw new IOException("timeout");
					}
					c.ReceiveTimeout = 3000;
					client = c;
					StreamReader rd = new StreamReader(c.GetStream(), System.Text.Encoding.GetEncoding(28591));
					StreamWriter wr = new StreamWriter(c.GetStream(), System.Text.Encoding.GetEncoding(28591)) { NewLine = "\r\n", AutoFlush = true };
					Connesso = true;
					// Runs until the thread is stopped or the connection is replaced or closed.
					while (runTh && client == c)
					{
						string cmd, tx = "";
						int n = 0;
						// Drains every queued key into this round's line.
						while (coda.TryDequeue(out cmd))
						{
							tx += cmd + ";";
							n++;
						}
						Stopwatch sw = Stopwatch.StartNew();
						wr.WriteLine(tx + "DISP?");
						string rx = rd.ReadLine();
						if (rx == null)
						{
							throw new IOException("closed");
						}
						msRound = sw.ElapsedMilliseconds;
						// With two keys queued, n = 2, the line is "KEY=3;CHR=A;DISP?". The answer
						// splits into at most 3 parts, and part [2] is split on '|' into rows. The
						// limit keeps any ';' in the display text inside the last part. An answer
						// with fewer parts throws and forces a reconnect.
						RigheDisplay = rx.Split(new[] { ';' }, n + 1)[n].Split('|');
						nRefresh++;
						if (swSec.ElapsedMilliseconds >= 1000)
						{
							// Rate over at least one second: for example, 4 refreshes in 1000 ms
							// give 4.0 refresh/s.
							refreshSec = nRefresh * 1000.0 / swSec.ElapsedMilliseconds;
							nRefresh = 0;
							swSec.Restart();
						}
						Ridisegna();
						// Waits up to 250 ms, or less if a key arrives.
						sveglia.WaitOne(250);
					}
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception eex = ex;
					ProjectData.ClearProjectError();
				}
				if (c != null)
				{
					c.Close();
				}
				Connesso = false;
				string dummy;
				// Keys queued while the link was down are discarded, so they are not sent after a
				// reconnect.
				while (coda.TryDequeue(out dummy)) { }
				Ridisegna();
				if (runTh)
				{
					// Waits one second before reconnecting, unless StopTh wakes it first.
					sveglia.WaitOne(1000);
				}
			}
		}

		private void Ridisegna()
		{
			try
			{
				if (IsHandleCreated)
				{
					// BeginInvoke does not block the worker thread; the repaint runs on the UI
					// thread.
					BeginInvoke(new MethodInvoker(Invalidate));
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys, Enter, Esc and F1–F5 reach this control's key events instead of moving
			// focus.
			return CodiceTasto(keyData) > 0 || base.IsInputKey(keyData);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A click gives the control focus so that keys come here.
			Focus();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				Graphics g = e.Graphics;
				Rectangle r = AreaDisplay;
				g.Clear(SystemColors.ControlDark);
				using (SolidBrush sf = new SolidBrush(BackColor), tx = new SolidBrush(ForeColor))
				{
					g.FillRectangle(sf, r);
					// When disconnected, "disconnected" is drawn on the third row.
					string[] righe = Connesso ? RigheDisplay : new[] { "", "", "    disconnected" };
					g.TranslateTransform(r.X, r.Y);
					// Scales each 12×20 logical cell to fit the drawing area.
					g.ScaleTransform((float)r.Width / (Colonne * Cella_W), (float)r.Height / (Righe * Cella_H));
					for (int i = 0; i < Math.Min(Righe, righe.Length); i++)
					{
						for (int j = 0; j < Math.Min(Colonne, righe[i].Length); j++)
						{
							// Each character is drawn at its own cell so the grid stays fixed
							// whatever the font metrics; text beyond 20 columns or 5 rows is not
							// drawn.
							g.DrawString(righe[i][j].ToString(), fontLcd, tx, j * Cella_W + 1, i * Cella_H, StringFormat.GenericTypographic);
						}
					}
					// The transform is reset so the statistics are drawn in unscaled pixels at the
					// top left.
					g.ResetTransform();
					if (statistiche)
					{
						g.DrawString(string.Format("{0:0.0} refresh/s  {1} ms", refreshSec, msRound), Font, Brushes.Black, 2, 2);
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}
	}
}
