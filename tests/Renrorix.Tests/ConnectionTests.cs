/*
 * Integration tests. Each starts a Python device stub on a free loopback port and connects to it
 * over TCP, as the main form does in IP mode. They check sending and receiving, disconnect and
 * restart, the console and its history, and the errors when the device dies or never answers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LibConnectionType;
using LibM5;
using Xunit;

namespace Renrorix.Tests
{
	public class ConnectionTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own port and its own
		/// stub process.
		/// </summary>
		private readonly int port = FreePort();
		private readonly Process dev;

		public ConnectionTests()
		{
			dev = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(ClassConnection.CartellaStubs(), "m5device.py") + "\" --port " + port) { UseShellExecute = false, RedirectStandardOutput = true });
			// Blocks until the stub writes its first line of output, before any test tries to
			// connect.
			dev.StandardOutput.ReadLine();
		}

		public void Dispose()
		{
			// DeviceGoneAndTimeoutGiveErrors kills the stub itself, hence the check before Kill.
			if (!dev.HasExited)
			{
				dev.Kill();
			}
		}

		private static int FreePort()
		{
			// Port 0 lets the system choose a free port. The listener is stopped at once so the
			// stub can bind the same number.
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int p = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return p;
		}

		// as FormRenrorix._thSTart joins it in IP mode
		private ClassM5Dut Connect()
		{
			// The connect steps run in this order: create the TCP and UDP parts, store the
			// address, allow connecting, move to Start, then set the USB initial state.
			var c = new ClassConnection { TipoCon = ClassConnection.enumTipoConn.Ip, AddressIp = "127.0.0.1:" + port };
			var dut = new ClassM5Dut(s => { });
			dut.CreateTcpUdp("", null, null, null, null, null, null, null, null, "0", null, null, null, null, null, null, null, c, null);
			dut.M5TcpSocket.MemorizzaM5IP(c.AddressIp);
			dut.RasDut.AbilitaConnessione = true;
			dut.RasDut.CambiaStato(ClassConnRas.Stati.Start, "test", true);
			dut.RasDut.USBinitialState(false);
			return dut;
		}

		[Fact]
		public void J3_ConnectsInIpModeAndRestarts()
		{
			var dut = Connect();
			string rx = "", err = "";
			// Two commands joined by ';' come back as one answer, with the replies also joined by
			// ';'.
			Assert.True(dut.SendAsyncWait("MODSV?;SRNUM?", ref rx, null, ref err), err);
			Assert.Equal("M5-2.05;123456", rx);
			Assert.Equal(ClassConnRas.Stati.CONNECTED, dut.RasDut.Status);
			// Simulates the link dropping rather than a user disconnect. After waiting for the
			// disconnect, sends must fail until the restart flag is set.
			dut.RasDut["MenuDisconnectConn"] = false;
			dut.ConnM5.CloseSocket();
			dut.RasDut._waitDisconnectFunc(2000, true);
			Assert.False(dut.RasDut.IsConnected);
			Assert.False(dut.SendAsyncWait("MODSV?", ref rx, null, ref err));
			dut.RasDut["MenuRestartConn.Click"] = true;
			Assert.True(dut.SendAsyncWait("MODSV?", ref rx, null, ref err), err);
			// the form in IP mode connects and closes
			new ClassConnection { TipoCon = ClassConnection.enumTipoConn.Ip, AddressIp = "127.0.0.1:" + port }.Save();
			var f = StartTests.Avvia();
			StartTests.Attendi(() => f.usrRenrorix1.lblRasStat.Text == "CONNECTED");
			new ClassConnection().Save();
			Assert.Equal("CONNECTED", f.usrRenrorix1.lblRasStat.Text);
			StartTests.Chiudi(f);
		}

		[Fact]
		public void J4_ConsoleShowsAnswersAndRecallsCommands()
		{
			var dut = Connect();
			var u = new usrRenrorix();
			// Reading Handle creates the control's handle, which lets Invoke work without showing
			// a form.
			Assert.NotEqual(IntPtr.Zero, u.Handle);
			string rx = "";
			u.txtCmdRenrorix.Text = "CONTR?";
			u.SendTypedTxt(dut);
			u.AddTxtCmd("CONTR=7", dut, true, ref rx);
			Assert.Equal("OK", rx);
			u.AddTxtCmd("CONTR?", dut, true, ref rx);
			Assert.Equal("7", rx);
			u.AddTxtCmd("NOPE?", dut, true, ref rx);
			Assert.Equal("102:MCPI MNEMONIC CODE NOT VALID", rx);
			// The stub answers the first CONTR? with 5 and the second with 7, after CONTR=7.
			Assert.Contains("> CONTR?\n5\n> CONTR=7\nOK\n> CONTR?\n7\n", u.RichTextBox1.Text);
			// History is now [CONTR=7, CONTR?, NOPE?], because the second CONTR? moved to the end.
			// Three Ups reach CONTR=7 and one Down returns to CONTR?.
			u.AddTxtCmdLAstDos(true);
			Assert.Equal("NOPE?", u.txtCmdRenrorix.Text);
			u.AddTxtCmdLAstDos(true);
			u.AddTxtCmdLAstDos(true);
			Assert.Equal("CONTR=7", u.txtCmdRenrorix.Text);
			u.AddTxtCmdLAstDos(false);
			Assert.Equal("CONTR?", u.txtCmdRenrorix.Text);
		}

		[Fact]
		public void DeviceGoneAndTimeoutGiveErrors()
		{
			var dut = Connect();
			bool caduto = false;
			dut.RasDisconnected += () => caduto = true;
			string rx = "", err = "";
			Assert.True(dut.SendAsyncWait("MODSV?", ref rx, null, ref err), err);
			dev.Kill();
			dev.WaitForExit();
			Assert.False(dut.SendAsyncWait("MODSV?", ref rx, null, ref err));
			Assert.NotEqual("", err);
			// The disconnect event arrives on another thread, so the test waits before checking
			// the flag.
			Thread.Sleep(500);
			Assert.True(caduto);
			Assert.False(dut.RasDut.IsConnected);

			// This listener never accepts or answers. The connection still succeeds, and the 500
			// ms timeout then gives an error starting with "Timeout".
			var muto = new TcpListener(IPAddress.Loopback, 0);
			muto.Start();
			var c = new ClassConnM5 { Timeout = 500 };
			Assert.True(c.Connetti("127.0.0.1", ((IPEndPoint)muto.LocalEndpoint).Port, ref err), err);
			Assert.False(c.SendAsyncWait("MODSV?", ref rx, null, ref err));
			Assert.StartsWith("Timeout", err);
			muto.Stop();
		}
	}
}
