/*
 * Drives the display control against the python device script on a free loopback port and checks
 * the screen lines it mirrors after key presses. It also checks the fixed key-to-code table, the
 * focus rule in the display-and-console layout, and how the LCD area is fitted to the control's
 * size.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using LibM5Display;
using Xunit;

namespace Renrorix.Tests
{
	public class DisplayTests
	{
		[Fact]
		public void ShowsTheDeviceScreenAndSendsKeys()
		{
			// Port 0 makes the OS choose a free port; the listener is stopped at once so the
			// device script can bind that number.
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			// Climbs from the test assembly's folder until a parent holds stubs/m5device.py.
			string dir = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
			while (!File.Exists(Path.Combine(dir, "stubs", "m5device.py")))
				dir = Path.GetDirectoryName(dir);
			var dev = Process.Start(new ProcessStartInfo("python3", Path.Combine(dir, "stubs", "m5device.py") + " --port " + port) { UseShellExecute = false });
			var d = new usrM5Display();
			try
			{
				d.MemorizzaM5IP("127.0.0.1:" + port);
				d.StartTh("test");
				// The first poll waits for the link to come up: five lines, the top one starting
				// with M5.
				Attendi(() => d.RigheDisplay.Length == 5 && d.RigheDisplay[0].StartsWith("M5 "));
				d.formM5conn_Key(Keys.Return);
				Attendi(() => d.RigheDisplay[0] == "MENU" && d.RigheDisplay[1].StartsWith(">"));
				d.formM5conn_Key(Keys.Down);
				Attendi(() => d.RigheDisplay[2].StartsWith(">"));
				// Typed characters go through KeyPress rather than KeyDown; after '7' and Enter
				// the bottom line reads 7_.
				d.formM5conn_KeyPress(new KeyPressEventArgs('7'));
				d.formM5conn_KeyPress(new KeyPressEventArgs('\r'));
				Attendi(() => d.RigheDisplay[4] == "7_");
				// Stopping inside the try lets Connesso be checked; the finally calls StopTh again
				// so the thread ends even when an assertion throws.
				d.StopTh();
				Assert.False(d.Connesso);
			}
			finally
			{
				d.StopTh();
				dev.Kill();
			}
		}

		/// <summary>
		/// Polls every 50 ms and fails the test once 5 s pass without the condition holding.
		/// </summary>
		private static void Attendi(Func<bool> cond)
		{
			var sw = Stopwatch.StartNew();
			while (!cond())
			{
				Assert.True(sw.ElapsedMilliseconds < 5000, "display not updated");
				Thread.Sleep(50);
			}
		}

		/// <summary>
		/// Keys outside the table, such as Tab or A, map to 0.
		/// </summary>
		[Theory]
		[InlineData(Keys.Up, 1)]
		[InlineData(Keys.Right, 2)]
		[InlineData(Keys.Return, 3)]
		[InlineData(Keys.Down, 4)]
		[InlineData(Keys.Left, 5)]
		[InlineData(Keys.Escape, 6)]
		[InlineData(Keys.F1, 7)]
		[InlineData(Keys.F3, 9)]
		[InlineData(Keys.F5, 11)]
		[InlineData(Keys.Tab, 0)]
		[InlineData(Keys.A, 0)]
		public void KeyCodes(Keys k, int n)
		{
			Assert.Equal(n, usrM5Display.CodiceTasto(k));
		}

		[Fact]
		public void TabSkipsTheListThatDisplayAndConsoleHide()
		{
			var u = new usrRenrorix();
			usrRenrorix.ChangeAspect(LibM5.ClassFormAspect.enumType.DisplayEConsolRenrorix, u);
			u.setFocus(usrRenrorix.enumCtrActive.listRenrorix);
			Assert.Equal(usrRenrorix.enumCtrActive.Display, u.ctrActive);
		}

		[Fact]
		public void ZoomKeepsTheLcdProportionsCentredStretchFills()
		{
			var d = new usrM5Display { Size = new Size(480, 400) };
			d.ZoomDislpaly = usrM5Display.enumZoomDislpaly.Zoom;
			// Zoom keeps a centred 2.4:1 area: at 480×400 the width fits, so height is 480/2.4 =
			// 200 and top is (400-200)/2 = 100; at 600×100 the height fits, so width is 240 and
			// left is (600-240)/2 = 180.
			Assert.Equal(new Rectangle(0, 100, 480, 200), d.AreaDisplay);
			d.Size = new Size(600, 100);
			Assert.Equal(new Rectangle(180, 0, 240, 100), d.AreaDisplay);
			d.ZoomDislpaly = usrM5Display.enumZoomDislpaly.Strecth;
			// Stretch ignores the ratio and fills the whole control.
			Assert.Equal(new Rectangle(0, 0, 600, 100), d.AreaDisplay);
		}
	}
}
