/*
 * Runs the download panel end to end against the python device script serving a private copy of
 * the SD card, and checks each downloaded file byte for byte against that copy. Dut builds the
 * link the way the program does in IP mode. Scarica fills the panel's job and blocks until the
 * download thread ends, and Uguali compares one file. Each test instance gets its own temporary
 * folder, with the card copy under sd and downloads under save; Dispose kills the device process
 * and deletes the folder. Name building and the command list are also checked without a device.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LibM5;
using Xunit;
using Src = LibM5.ClassJobFile.enumSource;
using Days = LibM5.ClassJobFile.enumTipoDays;

namespace Renrorix.Tests
{
	public class DownloadTests : IDisposable
	{
		/// <summary>
		/// Range bounds two days apart, so a range between them spans three days.
		/// </summary>
		private static readonly DateTime D9 = new DateTime(2026, 12, 9), D11 = new DateTime(2026, 12, 11);
		/// <summary>
		/// A GUID in the folder name keeps runs and test instances from sharing files.
		/// </summary>
		private readonly string tmp = Path.Combine(Path.GetTempPath(), "dwn" + Guid.NewGuid().ToString("N"));
		private Process dev;
		private LibConnectionType.ClassConnection conn;

		public void Dispose()
		{
			if (dev != null && !dev.HasExited)
			{
				dev.Kill();
			}
			if (Directory.Exists(tmp))
			{
				Directory.Delete(tmp, true);
			}
		}

		/// <summary>The device stand-in on a copy of the SD card, and a link to it as the program makes one in IP mode.</summary>
		private ClassM5Dut Dut(usrRenrorix u)
		{
			string root = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
			while (!File.Exists(Path.Combine(root, "stubs", "m5device.py")))
			{
				root = Path.GetDirectoryName(root);
			}
			string sd = Path.Combine(root, "stubs", "sdcard");
			// The card is copied so tests can add or delete files without touching the
			// repository's copy; relative paths are kept under tmp/sd.
			foreach (string f in Directory.GetFiles(sd, "*", SearchOption.AllDirectories))
			{
				string d = Path.Combine(tmp, "sd", f.Substring(sd.Length + 1));
				Directory.CreateDirectory(Path.GetDirectoryName(d));
				File.Copy(f, d);
			}
			// Port 0 lets the OS pick a free port, released at once so the script can bind it.
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			dev = Process.Start(new ProcessStartInfo("python3", "stubs/m5device.py --port " + port + " --sd " + Path.Combine(tmp, "sd")) { WorkingDirectory = root, UseShellExecute = false });
			// Waits up to 50 × 100 ms for the script to accept connections before the link is
			// built.
			for (int i = 0; i < 50 && !Prova(port); i++)
			{
				Thread.Sleep(100);
			}
			conn = new LibConnectionType.ClassConnection { TipoCon = LibConnectionType.ClassConnection.enumTipoConn.Ip, AddressIp = "127.0.0.1:" + port };
			var dut = new ClassM5Dut(s => { });
			// The panel's own controls are handed to the link, so status, log and progress land
			// where the assertions read them.
			dut.CreateTcpUdp("", u.Usrbar1.LedStatusRas, u.lblRasStat, u.Usrbar1.ledConnM5, u.listboxConnRas, u.txtPhoneBook, u.lblErrorRas, u.ledEventRas, u.UsrM5Display1, "0", null, u.txtLogRas, null, u.lblDeviceIp, u.UsrConfigFile1.pbarPartial, u.lblnbytesRx, u.txtlinkStat, conn, null);
			dut.M5TcpSocket.MemorizzaM5IP(conn.AddressIp);
			dut.RasDut.AbilitaConnessione = true;
			dut.RasDut.CambiaStato(ClassConnRas.Stati.Start, "test", true);
			dut.RasDut.USBinitialState(false);
			return dut;
		}

		/// <summary>
		/// True only when a TCP connection to the port succeeds; a refused connection returns false
		/// instead of throwing.
		/// </summary>
		private static bool Prova(int port)
		{
			try
			{
				new TcpClient("127.0.0.1", port).Close();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		/// <summary>Sets the panel's job, hands it over (OK) and downloads; every file must match the SD card's.</summary>
		private ClassJobFile Scarica(usrRenrorix u, Src src, Days days, DateTime from, DateTime to, string nome, ClassJobFile.enumTipoToday today = ClassJobFile.enumTipoToday.All)
		{
			usrDownload d = u.UsrDownload1;
			ClassJobFile job = d.upDownLoadFile.JobFile;
			job.TipoSource = src;
			job.TipoDays = days;
			job.TipoToday = today;
			job.dateFrom = from;
			job.dateTo = to;
			job.CustomConvPath = nome;
			job.PathSavePc = Path.Combine(tmp, "save");
			// srnum becomes the subfolder under save that Uguali reads back.
			d.srnum = "123456";
			d.Init();
			// Init builds the job's command list from the fields set above, and OK hands the job
			// over. Join blocks until the download thread ends, so the label and saved files are
			// final when this returns.
			d.OK_Button_Click(null, null);
			d.upDownLoadFile.StartDownload().Join();
			return job;
		}

		private void Uguali(string src)
		{
			// Saved files are flattened to their file name inside the serial folder, so only the
			// name part of the card path is used on that side.
			Assert.Equal(File.ReadAllBytes(Path.Combine(tmp, "sd", src)), File.ReadAllBytes(Path.Combine(tmp, "save", "123456", Path.GetFileName(src))));
		}

		[Fact]
		public void J11_DownloadsTodayGenericAndRange_ChoicesComeBack()
		{
			var u = new usrRenrorix();
			ClassM5Dut dut = Dut(u);
			string oggi = "EVENTS/EV_" + DateTime.Today.ToString("yyyyMMdd") + ".TXT";
			// Today's events file is written at run time because its name depends on the current
			// date.
			File.WriteAllText(Path.Combine(tmp, "sd", oggi), "today;POWER ON\r\n");
			u.InitDownload(dut, new ClassImpostazioniRenrorix(), conn);
			Scarica(u, Src.Events, Days.Today, DateTime.Today, DateTime.Today, "");
			Uguali(oggi);
			Scarica(u, Src.CustomPath, Days.Today, DateTime.Today, DateTime.Today, "CONFIG.TXT");
			Uguali("CONFIG.TXT");
			ClassJobFile job = Scarica(u, Src.Datalogger, Days.Range, D9, D11, "");
			// A range counts both ends, so three days give three files.
			Assert.Equal(3, job.listFilesSource.Count);
			job.listFilesSource.ForEach(f => Uguali(f));
			Assert.StartsWith("Downloaded 3/3", u.lblProgBarDownUpload.Text);
			// A fresh panel shows the previous choices, so they are kept outside the panel
			// instance.
			var dopo = new usrRenrorix();
			dopo.InitDownload(dut, new ClassImpostazioniRenrorix(), conn);
			Assert.True(dopo.UsrDownload1.rbDatalogger.Checked && dopo.UsrDownload1.rbRange.Checked);
			Assert.Equal(D9, dopo.UsrDownload1.dataFrom.Value.Date);
			Assert.Equal(D11, dopo.UsrDownload1.dataTo.Value.Date);
			Assert.Equal(Path.Combine(tmp, "save"), dopo.UsrDownload1.txtPathSave.Text);
			// typing in the panel is not for the display
			var f = new Form();
			f.Controls.Add(dopo);
			f.Show();
			dopo.TabCtrlRenrorix.SelectedTab = dopo.tabDownload;
			dopo.UsrDownload1.txtPathSave.Focus();
			Assert.Equal(usrRenrorix.enumCtrActive.Tools, dopo.ctrActive);
			f.Close();
		}

		[Fact]
		public void MissingDayIsReported_LastTakesTheNearestEarlierFile()
		{
			var u = new usrRenrorix();
			u.InitDownload(Dut(u), new ClassImpostazioniRenrorix(), conn);
			Scarica(u, Src.Events, Days.Range, D9, D11, "");
			Uguali("EVENTS/EV_20261211.TXT");
			// The device answers 106 for the absent middle day. The download goes on with the
			// other days, and the label lists what is missing.
			Assert.Equal("Downloaded 2/3, missing: EVENTS/EV_20261210.TXT (106:FILE NOT FOUND)", u.lblProgBarDownUpload.Text);
			foreach (int k in new[] { 0, 1 })
			{
				// File.Delete does not throw when the file is absent, so this works whether or not
				// the card copy has these days.
				File.Delete(Path.Combine(tmp, "sd", "EVENTS", "EV_" + DateTime.Today.AddDays(-k).ToString("yyyyMMdd") + ".TXT"));
			}
			string prima = "EVENTS/EV_" + DateTime.Today.AddDays(-2).ToString("yyyyMMdd") + ".TXT";
			File.WriteAllText(Path.Combine(tmp, "sd", prima), "two days ago\r\n");
			// With Last, and with today's and yesterday's files gone, the job falls back to the
			// nearest earlier file, two days back.
			Scarica(u, Src.Events, Days.Today, DateTime.Today, DateTime.Today, "", ClassJobFile.enumTipoToday.Last);
			Uguali(prima);
		}

		[Fact]
		public void FileNamesPerSourceAndDays()
		{
			var job = new ClassJobFile();
			string[] attesi = { "EVENTS/EV_20261209.TXT", "DATALOG/DL_20261209.CSV", "VERIFY/SV_20261209.TXT", "A.TXT" };
			for (int i = 0; i < 4; i++)
			{
				// Casting 0..3 follows the enum's order. Only the custom path keeps the given
				// name, trimmed of its spaces; the others build a dated name.
				job.TipoSource = (Src)i;
				Assert.Equal(attesi[i], job.CreaNomeFileSource(" A.TXT ", "7", D9, false));
			}
			job.TipoSource = Src.Events;
			// Passing true switches to the second events folder and its prefix.
			Assert.Equal("EVENTS2/EV2_20261209.TXT", job.CreaNomeFileSource("", "7", D9, true));
			Assert.Equal(Path.Combine("S", "7", "EV_20261209.TXT"), job.CreaPathNomeFileDest("", "S", "7", D9, false));
			var d = new usrDownload { upDownLoadFile = new ClassUpDownLoad(null, null, null), srnum = "7" };
			d.upDownLoadFile.JobFile = job;
			// Each tuple is a days mode, an end date and an expected command count. A one-day
			// range gives 1, a three-day range gives 3, and Today gives 1 whatever the end date.
			foreach (var c in new[] { Tuple.Create(Days.Range, D9, 1), Tuple.Create(Days.Range, D11, 3), Tuple.Create(Days.Today, D11, 1) })
			{
				job.TipoDays = c.Item1;
				job.dateFrom = D9;
				job.dateTo = c.Item2;
				d.Init();
				Assert.Equal(c.Item3, job.listCmdRenrorix.Count);
			}
			Assert.Equal("FGET=EVENTS/EV_20261209.TXT", job.listCmdRenrorix[0]);
		}

		[Fact]
		public void J12_DroppedConfigFileIsSent_ErrorsCounted()
		{
			// The level is set to L0 before the form exists.
			ClassAcode.Livello = "L0";
			var form = new FormRenrorix();
			usrRenrorix u = form.usrRenrorix1;
			ClassM5Dut dut = Dut(u);
			// M5Dut is non-public on the form, so reflection puts the test's link there for the
			// drop handler to use.
			typeof(FormRenrorix).GetProperty("M5Dut", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, dut);
			string txt = Path.Combine(tmp, "cfg.txt");
			// Blank lines and lines starting with ; or # are skipped. That leaves five commands
			// (ACODE, FS1, DAMP, KA and XYZ), two of which fail.
			File.WriteAllLines(txt, new[] { "; level 1", "ACODE=1111", "", "FS1=50.000", "# comment", "DAMP=5.0", "KA=1.1000", "XYZ=1" });
			var e = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { txt }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
			typeof(FormRenrorix).GetMethod("FormRenrorix_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, e });
			// The load button is enabled again when sending ends; this allows up to 100 × 50 ms.
			for (int i = 0; i < 100 && !u.UsrConfigFile1.btnLoad.Enabled; i++)
			{
				Thread.Sleep(50);
			}
			Assert.Equal("cfg.txt: 5 commands, 2 errors", u.UsrConfigFile1.lblcmdTot.Text);
			Assert.Equal(100, u.UsrConfigFile1.pbarTot.Value);
			Assert.Contains("> XYZ=1   102:", u.RichTextBox1.Text);
			string rx = "", err = "";
			// Reading both values back shows that the file's settings reached the device.
			dut.SendAsyncWait("FS1?;DAMP?", ref rx, null, ref err);
			Assert.Equal("50.000;5.0", rx);
		}
	}
}
