/*
 * Drives the whole form in USB mode over a socat pty pair: the device script uses one end as its
 * boot port, and the program opens the other as its COM port. Avvia starts both processes, writes
 * a phonebook pointing at the pair, saves it as the connection and waits for the form to connect.
 * The script's stdout is gathered so tests can check which commands it received. Dialogo answers
 * dialogs opened from the menu by polling from a timer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using LibConnectionType;
using Xunit;

namespace Renrorix.Tests
{
	// Flash menu and .M5F drop through the form, in USB mode over a socat pty pair (LD_PRELOAD ptyshim, as test.sh)
	public class FlashFormTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "ffm" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Filled from the process's output thread, so every access locks it.
		/// </summary>
		private readonly List<string> uscita = new List<string>();
		private Process socat, dev;

		// A published update (run.sh's update stand-in) would open a box at start
		public FlashFormTests()
		{
			// The saved automatic update check is switched off for each test; Dispose switches it
			// back on.
			new LibM5.ClassImpostazioniRenrorix().Aspect.SaveAutomaticUpdateCheck(false);
		}

		public void Dispose()
		{
			new LibM5.ClassImpostazioniRenrorix().Aspect.SaveAutomaticUpdateCheck(true);
			foreach (var p in new[] { dev, socat }.Where(p => p != null && !p.HasExited))
			{
				p.Kill();
			}
			// Saving a default connection overwrites the one with the temporary phonebook that
			// Avvia saved.
			new ClassConnection().Save();
		}

		// The device with its boot port, a phonebook entry for its USB port, the form linked to it
		private FormRenrorix Avvia()
		{
			Directory.CreateDirectory(dir);
			// link= gives the two pty ends fixed names inside dir: boot for the device script, com
			// for the program.
			socat = Process.Start("socat", "pty,raw,echo=0,link=" + dir + "/boot pty,raw,echo=0,link=" + dir + "/com");
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			// The M5USB entry names the com end as the USB port and the script's loopback port as
			// its IP address.
			File.WriteAllText(dir + "/m5.pbk", "[M5USB]\nPort=" + dir + "/com\nIpAddress=127.0.0.1:" + port + "\n");
			StartTests.Attendi(() => File.Exists(dir + "/com"), 5000);
			// RedirectStandardOutput with BeginOutputReadLine lets the test wait for "listening"
			// and later search the received commands.
			dev = Process.Start(new ProcessStartInfo("python3", "\"" + ClassConnection.CartellaStubs() + "/m5device.py\" --port " + port + " --boot-tty " + dir + "/boot --state " + dir) { UseShellExecute = false, RedirectStandardOutput = true });
			dev.OutputDataReceived += (s, e) => { lock (uscita) uscita.Add(e.Data); };
			dev.BeginOutputReadLine();
			StartTests.Attendi(() => Uscita().Contains("listening"), 5000);
			new ClassConnection { PhoneBookFile = dir + "/m5.pbk" }.Save();
			var f = StartTests.Avvia();
			// Connecting through the form can take up to 20 s.
			StartTests.Attendi(() => f.usrRenrorix1.lblRasStat.Text == "CONNECTED", 20000);
			Assert.Equal("CONNECTED", f.usrRenrorix1.lblRasStat.Text);
			return f;
		}

		private string Uscita()
		{
			lock (uscita)
				return string.Join("\n", uscita);
		}

		private static string Pannello(FormRenrorix f)
		{
			// The first TextBox in the flash panel holds its log.
			return f.usrRenrorix1.M5Flash1.Controls.OfType<TextBox>().First().Text;
		}

		// Opens a dialog through the menu; fatto runs on it from a timer until it returns true (it must close it)
		private static void Dialogo<T>(ToolStripMenuItem voce, Func<T, bool> fatto) where T : Form
		{
			// The WinForms timer ticks on the UI thread while the dialog runs, so the callback can
			// click the dialog's buttons. It keeps ticking until fatto returns true.
			using (var t = new Timer { Interval = 200 })
			{
				t.Tick += (s, e) =>
				{
					T d = Application.OpenForms.OfType<T>().FirstOrDefault();
					if (d != null && fatto(d))
					{
						t.Stop();
					}
				};
				t.Start();
				voce.PerformClick();
			}
		}

		[Fact]
		public void J13_DroppedM5FIsFlashedWithAFailedStepRetriedThenTheLinkRestarts()
		{
			var f = Avvia();
			// i*13 wraps mod 256, so the 3000 bytes are not uniform and a misplaced block would
			// show in the comparison below.
			byte[] img = Enumerable.Range(0, 3000).Select(i => (byte)(i * 13)).ToArray();
			File.WriteAllBytes(dir + "/fw.M5F", System.Text.Encoding.ASCII.GetBytes("M5;0;1;;m5_rx64m.bin;HS\n").Concat(img).ToArray());
			// fail_once makes the script fail one step once; the retry line checked below records
			// it.
			File.WriteAllText(dir + "/fail_once", "38 C1");
			File.WriteAllText(dir + "/x.M5F", "not a firmware file");
			// OnDragDrop is protected on Control, so reflection raises the form's DragDrop as a
			// real drop would.
			Action<string> drop = m5f => typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { m5f }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
			// The refused file's message box is closed from a timer
			using (var t = new Timer { Interval = 200 })
			{
				// The refusal's message box blocks the drop call, so a timer closes it.
				t.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(d => d.GetType().Name == "MessageBoxForm")?.Close();
				t.Start();
				drop(dir + "/x.M5F");
			}
			StartTests.Attendi(() => Pannello(f).Contains("Not a valid .M5F file: " + dir + "/x.M5F"), 3000);
			Assert.Contains("Not a valid .M5F file: " + dir + "/x.M5F", Pannello(f));
			// A refused file must not start an update on the device.
			Assert.DoesNotContain("FWUPD", Uscita());
			// The error also goes to a FlashErr_ file under a "c:/temp" folder taken relative to
			// the current directory.
			Assert.Contains(Directory.GetFiles(Environment.CurrentDirectory + "/c:/temp", "FlashErr_*.txt"), e => File.ReadAllText(e) == "Not a valid .M5F file: " + dir + "/x.M5F");
			drop(dir + "/fw.M5F");
			StartTests.Attendi(() => Pannello(f).Contains("Flash completed"), 30000);
			Assert.Contains("FWUPD=LOADER", Uscita());
			// The link is dropped and the COM port reopened for the boot stage.
			Assert.Contains("Disconnected!\r\nTry open port " + dir + "/com", Pannello(f));
			Assert.Contains("retries() ----> 2 RX64M Device Type Acquisition Command\r\nPacket Error", Pannello(f));
			Assert.Contains("Programming             --> OK", Pannello(f));
			Assert.Equal(img, File.ReadAllBytes(dir + "/flash.bin"));
			// After flashing, restarting the link must bring it back to CONNECTED.
			f.MenuRestartConn.PerformClick();
			StartTests.Attendi(() => f.usrRenrorix1.lblRasStat.Text == "CONNECTED");
			Assert.Equal("CONNECTED", f.usrRenrorix1.lblRasStat.Text);
			StartTests.Chiudi(f);
		}

		[Fact]
		public void J14_ResetDoesNothingOnCancelAndResetsTheMicroOnReset()
		{
			var f = Avvia();
			Dialogo<DialogReset>(f.ResetToolStripMenuItem, d => { d.Cancel_Button.PerformClick(); return true; });
			Dialogo<DialogReset>(f.ResetToolStripMenuItem, d => { d.btnReset.PerformClick(); return true; });
			StartTests.Attendi(() => Pannello(f).Contains("Micro reset on"), 25000);
			Assert.Contains("Micro reset on " + dir + "/com", Pannello(f));
			// Exactly one reset line shows that Cancel sent none.
			Assert.Single(Uscita().Split('\n'), s => s.Contains("m5device: reset"));
			StartTests.Chiudi(f);
		}

		[Fact]
		public void J15_J16_ServicePathKeptAfterARestartAndInstallShowsTheInstallerResult()
		{
			var f = StartTests.Avvia();
			// The path is accepted in one form instance and read back from a fresh one after
			// closing.
			Dialogo<DialogService>(f.ServiceToolStripMenuItem, d => { d.PathFileService = "/srv/m5service.txt"; d.AcceptButton.PerformClick(); return true; });
			StartTests.Chiudi(f);
			f = StartTests.Avvia();
			string s = "";
			Dialogo<DialogService>(f.ServiceToolStripMenuItem, d => { s = d.PathFileService; d.CancelButton.PerformClick(); return true; });
			Assert.Equal("/srv/m5service.txt", s);
			Directory.CreateDirectory(dir);
			// M5DRIVER_STATE sends the installer's state into dir.
			Environment.SetEnvironmentVariable("M5DRIVER_STATE", dir + "/drivers");
			Dialogo<LibM5DriverInstall.FormM5Install>(f.InstallToolStripMenuItem, d =>
			{
				// Each tick copies the log text. The close button is enabled only when installing
				// ends, and only then does the callback click it and report done.
				var chiudi = d.Controls.OfType<Button>().First();
				s = d.Controls.OfType<TextBox>().First().Text;
				if (chiudi.Enabled)
				{
					chiudi.PerformClick();
				}
				return chiudi.Enabled;
			});
			Assert.EndsWith("M5USB added to the driver store and installed.\r\nDriver installed.\r\n", s);
			StartTests.Chiudi(f);
		}
	}
}
