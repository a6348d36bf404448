/*
 * Drives the real FormRenrorix on the test thread. Avvia opens it, Attendi polls while pumping
 * messages, and Chiudi closes it and waits for disposal. Tests close and reopen the form to check
 * that layout, view and language choices come back and that the log is emptied and then filled.
 * Web pages are requested from a background task so the form stays free to answer them.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Renrorix.Tests
{
	public class StartTests
	{
		/// <summary>
		/// Checks the condition every 20 ms while pumping messages, up to ms milliseconds. It
		/// returns quietly on timeout, so callers assert afterwards.
		/// </summary>
		internal static void Attendi(Func<bool> condizione, int ms = 15000)
		{
			var sw = Stopwatch.StartNew();
			while (!condizione() && sw.ElapsedMilliseconds < ms)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// the form's thread keeps pumping while the page is asked from another thread
		private static string Chiedi(string richiesta)
		{
			var t = System.Threading.Tasks.Task.Run(() => new WebClient().DownloadString("http://127.0.0.1:8187/" + richiesta));
			Attendi(() => t.IsCompleted, 10000);
			return t.Result;
		}

		internal static FormRenrorix Avvia()
		{
			ClassProcess.IsOk = true;
			ClassProcess.SplitterOn = true;
			var f = new FormRenrorix();
			f.Show();
			Attendi(() => f.Visible, 3000);
			Application.DoEvents();
			return f;
		}

		internal static void Chiudi(FormRenrorix f)
		{
			f.Close();
			Attendi(() => f.IsDisposed);
			Assert.True(f.IsDisposed);
		}

		// Tab as the form gets it (KeyUp)
		private static void Tab(FormRenrorix f)
		{
			// The KeyUp handler is private, so it is found by reflection and called with the form
			// as sender. If the handler is renamed, GetMethod returns null and Invoke throws a
			// NullReferenceException.
			typeof(FormRenrorix).GetMethod("FormRenrorix_KeyUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f, new object[] { f, new KeyEventArgs(Keys.Tab) });
		}

		[Fact]
		public void J1_J2_J4_J10_LayoutSavedOnExitAndRestoredAtStart()
		{
			File.WriteAllText(Path.Combine(LibPaths.ClassPATH.CreaDirAppdataDownload(), "Flist_M5-2.05.txt"), "1,1,Measure,Full scale 1,FS1,Full scale,Help,L1");
			var f = Avvia();
			f.DisplayRenrorixConsoleToolStripMenuItem.PerformClick();
			Assert.True(f.usrRenrorix1.SplitRenrorix.Panel1Collapsed);
			Assert.False(f.usrRenrorix1.SpliRenrorixDisplay.Panel2Collapsed);
			f.ZoomToolStripMenuItem.PerformClick();
			f.StrechToolStripMenuItem.PerformClick();
			f.Size = new System.Drawing.Size(1000, 700);
			f.DividedByMenuMenuItem.PerformClick();
			// The layout is saved on close; the second Avvia checks that each choice made above
			// was restored.
			Chiudi(f);

			f = Avvia();
			Assert.True(f.DisplayRenrorixConsoleToolStripMenuItem.Checked);
			Assert.True(f.usrRenrorix1.SplitRenrorix.Panel1Collapsed);
			// One click on Zoom gives a ZoomFactor of 1.2, compared to two decimal places.
			Assert.Equal(1.2f, f.usrRenrorix1.RichTextBox1.ZoomFactor, 2);
			Assert.True(f.StrechToolStripMenuItem.Checked);
			Assert.Equal(new System.Drawing.Size(1000, 700), f.Size);
			Assert.Equal(LibM5.ClassFlist.enumTipo.DividedByMenu, f.usrRenrorix1.Flist.GetTipo());
			f.DisplayOnlyToolStripMenuItem.PerformClick();
			Assert.True(f.usrRenrorix1.SpliRenrorixDisplay.Panel2Collapsed);
			Tab(f);
			Assert.Equal(usrRenrorix.enumCtrActive.Display, f.usrRenrorix1.ctrActive);
			f.ConfigDataloggerToolStripMenuItem.PerformClick();
			Assert.False(f.usrRenrorix1.SplitRenrorix.Panel1Collapsed);
			f.usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.txtRenrorix);
			// In the datalogger view, Tab from txtRenrorix must move focus to the first control on
			// the selected Flist tab.
			Tab(f);
			Assert.True(f.usrRenrorix1.TabControlFlist.SelectedTab.Controls[0].Focused);
			Chiudi(f);
		}

		[Fact]
		public void J20_LogEmptiedAtStartThenWritten()
		{
			string log = Path.Combine(LibPaths.ClassPATH.CreaDirAppdataDownload(), "LogRenrorix.txt");
			// A line is written first so that the emptying done by InitLog can be seen.
			Log.printFile("old line");
			Log.InitLog();
			Assert.Equal("", File.ReadAllText(log));
			Chiudi(Avvia());
			Assert.Contains("FormRenrorix_Load end", File.ReadAllText(log));
			Assert.Contains("exitRenrorixTh end", File.ReadAllText(log));
		}

		[Fact]
		public void J17_LanguageChangesTextsAndComesBack()
		{
			var f = Avvia();
			f.ItalianToolStripMenuItem.PerformClick();
			Assert.Equal("Informazioni", f.AboutToolStripMenuItem.Text);
			Chiudi(f);
			f = Avvia();
			Assert.True(f.ItalianToolStripMenuItem.Checked);
			Assert.Equal("Informazioni", f.AboutToolStripMenuItem.Text);
			Assert.Equal("Scaricamento", f.usrRenrorix1.tabDownload.Text);
			f.EnglishToolStripMenuItem.PerformClick();
			Assert.Equal("Download", f.usrRenrorix1.tabDownload.Text);
			Chiudi(f);
		}

		[Fact]
		public void J19_WebRemoteKeysAndCharacters()
		{
			// The port is saved in the VisualBasic settings before start so that the form's server
			// matches the fixed port 8187 used by Chiedi.
			Microsoft.VisualBasic.Interaction.SaveSetting("Renrorix", "WebServer", "Port", "8187");
			var f = Avvia();
			// Keys come back in upper case, and an unknown key gets " unknown" appended, even when
			// k is missing.
			Assert.Equal("FOO unknown", Chiedi("key?k=foo"));
			Assert.Equal("DOWN", Chiedi("key?k=down"));
			Chiedi("char?c=x");
			Attendi(() => f.usrRenrorix1.txtCmdRenrorix.Text == "x", 3000);
			Assert.Equal("x", f.usrRenrorix1.txtCmdRenrorix.Text);
			Assert.Equal(" unknown", Chiedi("key"));
			// In each of the three views, a click at 50,50 must move focus from txtRenrorix to the
			// display.
			foreach (var vista in new[] { f.ConfigDataloggerToolStripMenuItem, f.DisplayRenrorixConsoleToolStripMenuItem, f.DisplayOnlyToolStripMenuItem })
			{
				vista.PerformClick();
				f.usrRenrorix1.setFocus(usrRenrorix.enumCtrActive.txtRenrorix);
				Chiedi("mouse?x=50&y=50");
				Attendi(() => f.usrRenrorix1.ctrActive == usrRenrorix.enumCtrActive.Display && f.usrRenrorix1.UsrM5Display1.Focused, 3000);
				Assert.Equal(usrRenrorix.enumCtrActive.Display, f.usrRenrorix1.ctrActive);
				Assert.True(f.usrRenrorix1.UsrM5Display1.Focused);
			}
			Chiudi(f);
		}

		[Fact]
		public void J18_UpdateComparedWithPublishedVersion()
		{
			// True only when the first version is higher; a three-part version equals its
			// four-part form, so 2.0.0 matches 2.0.0.0.
			Assert.True(ClassAggiorna.IsNuova("2.1.0", "2.0.0.0"));
			Assert.False(ClassAggiorna.IsNuova("2.0.0", "2.0.0.0"));
			Assert.False(ClassAggiorna.IsNuova("1.9.9", "2.0.0.0"));
			Assert.StartsWith("v", DialogAbout.GetLAstVersion());
		}
	}
}
