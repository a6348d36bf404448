/*
 * Reads the function list from the python device script through a real link. The tests check how
 * the list is cached, arranged in the panel's trees, searched, filtered by level, guarded by
 * access codes and exported with current values. The constructor starts the script on a free port,
 * builds the link in IP mode, creates a ClassFlist bound to the panel's controls and registers it
 * as lastFlist. It also clears the access code, sets the level to L0 and saves L3 as the maximum
 * level, which Dispose saves again. thRefreshFlist(true) reads from the device.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LibM5;
using Microsoft.VisualBasic;
using Xunit;

namespace Renrorix.Tests
{
	public class FlistTests : IDisposable
	{
		private readonly Process dev;
		/// <summary>
		/// The form stays alive as u's parent, which J5 casts back to reach the form's key handler.
		/// </summary>
		private readonly usrRenrorix u = new FormRenrorix().usrRenrorix1;
		private readonly ClassM5Dut dut = new ClassM5Dut(s => { });
		private readonly ClassFlist flist;

		/// <summary>The device stand-in, a link to it as the program makes one in IP mode, and a function list on the panel.</summary>
		public FlistTests()
		{
			string root = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
			while (!File.Exists(Path.Combine(root, "stubs", "m5device.py")))
			{
				root = Path.GetDirectoryName(root);
			}
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			dev = Process.Start(new ProcessStartInfo("python3", "stubs/m5device.py --port " + port) { WorkingDirectory = root, UseShellExecute = false });
			for (int i = 0; i < 50 && !Prova(port); i++)
			{
				Thread.Sleep(100);
			}
			var conn = new LibConnectionType.ClassConnection { TipoCon = LibConnectionType.ClassConnection.enumTipoConn.Ip, AddressIp = "127.0.0.1:" + port };
			dut.CreateTcpUdp("", u.Usrbar1.LedStatusRas, u.lblRasStat, u.Usrbar1.ledConnM5, u.listboxConnRas, u.txtPhoneBook, u.lblErrorRas, u.ledEventRas, u.UsrM5Display1, "0", null, u.txtLogRas, null, u.lblDeviceIp, u.UsrConfigFile1.pbarPartial, u.lblnbytesRx, u.txtlinkStat, conn, null);
			dut.M5TcpSocket.MemorizzaM5IP(conn.AddressIp);
			dut.RasDut.AbilitaConnessione = true;
			dut.RasDut.CambiaStato(ClassConnRas.Stati.Start, "test", true);
			dut.RasDut.USBinitialState(false);
			flist = new ClassFlist(new ClassFlist.classDataRefreshFlist { M5Dut = dut, TabControlFlist = u.TabControlFlist, ledCmdAsync = u.ledCmdAsync, lblReading = u.lblReading, lblNumCmd = u.lblNumCmd, lblDtmsFlist = u.lblDtmsFlist });
			ClassFlist.lastFlist = flist;
			ClassAcode.Acode = "";
			ClassAcode.Livello = "L0";
			// Interaction.SaveSetting stores this under Renrorix/Flist. J6 lowers it to L0 through
			// the filter dialog, which is why Dispose writes L3 back.
			Interaction.SaveSetting("Renrorix", "Flist", "LivelloMax", "L3");
		}

		public void Dispose()
		{
			Interaction.SaveSetting("Renrorix", "Flist", "LivelloMax", "L3");
			if (!dev.HasExited)
			{
				dev.Kill();
			}
		}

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

		private string Tx(string cmd)
		{
			string rx = "", err = "";
			// Blocks until the device answers and returns the raw reply; err is not checked.
			dut.SendAsyncWait(cmd, ref rx, null, ref err);
			return rx;
		}

		private TreeView Tree(int i)
		{
			// Each tab page holds its tree as its first control.
			return (TreeView)u.TabControlFlist.TabPages[i].Controls[0];
		}

		[Fact]
		public void J5_ListReadFromDevice_InThreeArrangements_QuerySentFromNode()
		{
			string modsv = null;
			flist.SetModsv += m => modsv = m;
			flist.thRefreshFlist(true);
			Assert.Equal("M5-2.05", modsv);
			// The device's list has 27 functions, one of them DTIME.
			Assert.Equal(27, flist.sortList.Count);
			Assert.True(flist.DTIMEexist());
			TreeNode cmd = Tree(0).Nodes[0].Nodes[0];
			// In the default arrangement there is one tab, each command sits one level below its
			// menu node, and each node's Tag holds the query to send.
			Assert.Equal(new object[] { 1, 1, "CONTR?" }, new object[] { u.TabControlFlist.TabCount, cmd.Level, cmd.Tag });
			string rx = "";
			u.AddTxtCmd((string)cmd.Tag, dut, true, ref rx);
			Assert.Contains("CONTR?\n5\n", u.RichTextBox1.Text);
			flist.SetTipo(ClassFlist.enumTipo.SortedByMenu);
			flist.thRefreshFlist(false);
			cmd = Tree(0).Nodes[0].Nodes[0].Nodes[0];
			// SortedByMenu keeps one tab with five menu roots, and commands sit two levels down.
			Assert.Equal(new object[] { 1, 5, 2, "FS1?" }, new object[] { u.TabControlFlist.TabCount, Tree(0).Nodes.Count, cmd.Level, cmd.Tag });
			flist.SetTipo(ClassFlist.enumTipo.DividedByMenu);
			flist.thRefreshFlist(false);
			cmd = Tree(4).Nodes[0].Nodes[1];
			// DividedByMenu gives one tab per menu, five in all; in the fifth, DTIME=? is the
			// first menu node's second child.
			Assert.Equal(new object[] { 5, "5 System", 1, "DTIME=?" }, new object[] { u.TabControlFlist.TabCount, u.TabControlFlist.TabPages[4].Text, cmd.Level, cmd.Tag });
			// Enter on the selected tab's node, as the form takes it: a query is sent, a set command waits for its value
			var form = (FormRenrorix)u.Parent;
			typeof(FormRenrorix).GetProperty("M5Dut", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, dut);
			u.TabControlFlist.SelectedIndex = 4;
			// Node 1 is a query and is sent at once. Node 2 is a set command, so it goes into the
			// command box with the caret after '=' (position 6, nothing selected) to wait for a
			// value.
			foreach (int i in new[] { 1, 2 })
			{
				// ctrActive is set before each key so the form routes Enter to the list.
				u.ctrActive = usrRenrorix.enumCtrActive.listRenrorix;
				Tree(4).SelectedNode = Tree(4).Nodes[0].Nodes[i];
				// keydownTh is non-public, so it is called directly with the data the form's key
				// handling passes.
				typeof(FormRenrorix).GetMethod("keydownTh", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new FormRenrorix.classdatakeydow { keyData = Keys.Return } });
			}
			Assert.Contains("> DTIME=?\n", u.RichTextBox1.Text);
			Assert.Equal(new[] { "DTIME=", "6", "0" }, new[] { u.txtCmdRenrorix.Text, u.txtCmdRenrorix.SelectionStart.ToString(), u.txtCmdRenrorix.SelectionLength.ToString() });
		}

		[Fact]
		public void CacheOfTheModelIsReusedAtStartAndOnRead_ReloadReadsTheDevice()
		{
			// The cache file is named after the model the device reports.
			string cache = Path.Combine(LibPaths.ClassPATH.CreaDirAppdataDownload(), "Flist_M5-2.05.txt");
			// A one-function cache in comma form lets the test tell cached data from a device
			// read.
			File.WriteAllText(cache, "1,1,Measure,Full scale 1,FS1,Full scale,Help,L1");
			var start = new ClassFlist(flist.DataRefreshFlist);
			start.thLoadFlist(null);
			Assert.Equal("FS1", start.sortList[0].CodiceMnemonicoSenzaPar);
			// Without a reset, the refresh keeps the single cached function.
			flist.thRefreshFlist(false);
			Assert.Single(flist.sortList);
			flist.ResetAlreadyReaden();
			flist.thRefreshFlist(true);
			Assert.Equal(27, flist.sortList.Count);
			// After a device read, the cache is rewritten with one '|'-separated record per
			// function.
			Assert.Equal(27, File.ReadAllText(cache).Split('|').Length);
		}

		[Fact]
		public void J6_SearchSelectsTheFunction_FilterHidesHigherLevels()
		{
			flist.thRefreshFlist(true);
			var s = new DiagSearchFlist { Flist = flist };
			s.Show();
			s.txtFind.Text = "diameter";
			s.btnFind.PerformClick();
			Assert.Equal("ND", ((ClassFlist.classFunzione)Tree(0).SelectedNode.Tag).CodiceMnemonicoSenzaPar);
			s.txtFind.Text = "totalizer";
			s.btnFind.PerformClick();
			s.btnNext.PerformClick();
			// The label counts matches: the second of four.
			Assert.StartsWith("2/4 ", s.lblEsito.Text);
			s.Close();
			var f = new DialFiltersFlist();
			f.Show();
			// Choosing L0 in the filter dialog saves it as the maximum level; after a reset and
			// refresh, only six functions remain.
			f.cmbLivello.SelectedItem = "L0";
			f.btnOk.PerformClick();
			Assert.Equal(DialogResult.OK, f.DialogResult);
			flist.ResetAlreadyReaden();
			flist.thRefreshFlist(false);
			Assert.Equal(6, flist.sortList.Count);
		}

		[Fact]
		public void J7_RightCodeOpensProtectedCommands_WrongCodeDoesNot()
		{
			flist.thRefreshFlist(true);
			// Until a code is accepted, this query gets a 104 error.
			Assert.StartsWith("104:", Tx("FS1?"));
			var d = new DialogAccessCode { M5Dut = dut };
			d.Show();
			d.txtCode.Text = "9999";
			d.btnOk.PerformClick();
			// A wrong code leaves the level at L0 and shows the device's 105 reply.
			Assert.Equal(new[] { "L0", "105:MCPI ACCESS CODE NOT VALID" }, new[] { ClassAcode.Livello, d.lblEsito.Text });
			Assert.StartsWith("104:", Tx("FS1?"));
			d.txtCode.Text = "2222";
			d.btnOk.PerformClick();
			Assert.Equal(new[] { "OK", "L2", "100.000" }, new[] { d.DialogResult.ToString(), ClassAcode.Livello, Tx("FS1?") });
			// L2 opens FS1, but CZERO is still refused.
			Assert.StartsWith("104:", Tx("CZERO?"));
		}

		[Fact]
		public void AccessCodeAddedAboveL0_AndItsAnswerTakenOut()
		{
			// At L0 the command passes unchanged.
			Assert.Equal("FS1?", ClassAcode.AccodaPwdIfNoL0("FS1?"));
			ClassAcode.Acode = "1111";
			ClassAcode.Livello = "L1";
			string tx = ClassAcode.AccodaPwdIfNoL0("FS1?;FS1=?");
			Assert.Equal("ACODE=1111;FS1?;FS1=?", tx);
			// TogliRxOkAcode drops the reply to the prepended ACODE, leaving the answers to FS1?
			// and FS1=? in order.
			Assert.Equal("100.000;0.001..99999.000", ClassAcode.TogliRxOkAcode(tx, Tx(tx)));
		}

		private string[] LeggiTutto(usrCflst c)
		{
			// The button is disabled here and enabled again by the export when it finishes; the
			// loop polls for that for up to 600 × 100 ms.
			c.btnFlistValues.Enabled = false;
			ClassFlistValue.StartFlistValues(c.btnFlistValues, dut, flist, true, c.pbarFlist, c.txtFlistValues, c.lblDescFlist);
			for (int i = 0; i < 600 && !c.btnFlistValues.Enabled; i++)
			{
				Thread.Sleep(100);
			}
			// The CSV is written next to the values file named in txtFlistValues.
			return File.ReadAllLines(Path.Combine(Path.GetDirectoryName(c.txtFlistValues.Text), "FlistValues.csv"));
		}

		[Fact]
		public void J8_AllValuesAndRangesInBothCsv_FailedAnswerLeavesNoRow()
		{
			flist.thRefreshFlist(true);
			// L3 with its code lets every function be read.
			ClassAcode.Acode = "3333";
			ClassAcode.Livello = "L3";
			usrCflst c = u.UsrCflst1;
			string[] righe = LeggiTutto(c);
			Assert.Equal(27, righe.Length);
			// Each row joins the list fields with the current value and range; the first is FS1 at
			// 100.000, range 0.001..99999.000.
			Assert.Equal("1;1;Measure;Full scale 1;100.000;Full scale flow rate of range 1;Flow rate that gives 100 percent of the outputs in the flow unit;L1;FS1;0.001..99999.000", righe[0]);
			Assert.Equal("100.0% [27]", c.lblDescFlist.Text);
			Assert.Contains(";2026-12-11 10:30:00;", righe.Single(r => r.EndsWith(";DTIME;YYYY-MM-DD hh:mm:ss")));
			// The values file has a header line followed by 28 lines.
			Assert.Equal(28, File.ReadAllLines(c.txtFlistValues.Text).Length - 1);
			// With the device killed, every read fails.
			dev.Kill();
			dev.WaitForExit();
			// Only two functions are left, so the failing run ends quickly.
			flist.sortList.RemoveRange(2, 25);
			Assert.Empty(LeggiTutto(c));
			// With no answers, the CSV gets no rows, and the values file keeps only numbered empty
			// lines.
			Assert.Equal(new[] { "0;", "1;", "2;" }, File.ReadAllLines(c.txtFlistValues.Text).Skip(1).ToArray());
		}
	}
}
