/*
 * Checks the boot-loader state machine frame by frame against an in-memory serial port that
 * answers every frame. It then erases, flashes and resets through a python boot script on a socat
 * pty pair, and runs the driver installer script from the stubs folder. Run steps FSMBoot until it
 * leaves the running state and returns its final status.
 */
using M5FlashLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Renrorix.Tests
{
	// The end-to-end test needs socat and the runner started with LD_PRELOAD=<repo>/stubs/ptyshim.so
	public class FlashTests
	{
		// Replies OK to every frame (data requests get their data), or error "Errore" to command "CmdErr"
		class FakeCom : COMHandle
		{
			/// <summary>
			/// Every frame written, in order, for the assertions to inspect.
			/// </summary>
			public List<byte[]> Tx = new List<byte[]>();
			public int CmdErr = -1;
			public byte Errore;
			Queue<byte[]> rx = new Queue<byte[]>();

			public override void sSerialWrite(ref byte[] b)
			{
				Tx.Add(b);
				// Byte 3 is the command; a data request is a 0x81 frame whose length low byte is
				// 1.
				byte c = b[3];
				bool dati = b[0] == 0x81 && b[2] == 1;
				// An error reply sets the command's top bit and adds the error byte. A 0x2A
				// request gets the command plus 16 bytes of 0xFF, and a 0x2C request gets the
				// command plus a 0. Everything else gets just the command.
				byte[] body = c == CmdErr ? new byte[] { (byte)(c | 0x80), Errore }
					: dati && c == 0x2A ? Enumerable.Repeat((byte)0xFF, 17).Select((x, i) => i == 0 ? c : x).ToArray()
					: dati && c == 0x2C ? new byte[] { c, 0 } : new byte[] { c };
				byte[] f = new byte[] { 0x81, 0, (byte)body.Length }.Concat(body).Concat(new byte[] { 0, 0 }).ToArray();
				// The checksum makes bytes 1 through the checksum sum to 0 mod 256. For body
				// {0x12} the frame is 81 00 01 12 cs 03: bytes 00+01+12 sum to 19, so cs is
				// (byte)-19 = 237, and 19+237 = 256.
				f[f.Length - 2] = (byte)-f.Skip(1).Sum(x => x);
				f[f.Length - 1] = 3;
				rx.Enqueue(f);
			}

			public override int SerialRead_RX64M_Command()
			{
				// Returning 0 tells the state machine nothing has arrived yet.
				if (rx.Count == 0)
					return 0;
				byte[] f = rx.Dequeue();
				f.CopyTo(afByteSerialBuffer, 0);
				return f.Length;
			}

			/// <summary>
			/// Reports the baud change as done without touching a port.
			/// </summary>
			public override bool NewBaudRateCom() => true;
		}

		static ushort Run(FakeCom com, byte[] img, bool eraseOnly)
		{
			var fsm = new FSMBoot(com, new FSMProgressHandle(), img, eraseOnly ? FSMBoot.eBootModes.cfERASE_ONLY : FSMBoot.eBootModes.cfPROGRAM, 1152);
			ushort st;
			// Returns cfFSM_DONE on success; the error test expects 0 when the machine gives up.
			while ((st = fsm.RX64M_FSM()) == FSMBoot.cfFSM_RUNNING) { }
			return st;
		}

		static string Stubs()
		{
			string d = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
			while (!Directory.Exists(Path.Combine(d, "stubs")))
				d = Path.GetDirectoryName(d.TrimEnd('/'));
			return Path.Combine(d, "stubs");
		}

		[Theory]
		[InlineData(false, "38 36 32 34 00 2C 12 12 12 71 13 72 73 28 2A 75")]
		[InlineData(true, "38 36 32 34 00 2C 12 12 12")]
		public void FramesHaveLengthChecksumEtxAndTheImageGoesInBlocks(bool eraseOnly, string comandi)
		{
			var com = new FakeCom();
			byte[] img = Enumerable.Range(0, 2500).Select(i => (byte)(i * 7)).ToArray();
			Assert.Equal(FSMBoot.cfFSM_DONE, Run(com, img, eraseOnly));
			foreach (byte[] f in com.Tx)
			{
				Assert.True(f[0] == 1 || f[0] == 0x81);
				// Five bytes are overhead: the start byte, two length bytes, the checksum and the
				// end byte.
				Assert.Equal(f.Length - 5, f[1] * 256 + f[2]);
				Assert.Equal(0, f.Skip(1).Take(f.Length - 2).Sum(b => b) % 256);
				Assert.Equal(3, f[f.Length - 1]);
			}
			var cmd = com.Tx.Where(f => f[0] == 1).ToList();
			Assert.Equal(comandi, string.Join(" ", cmd.Select(f => f[3].ToString("X2"))));
			// The three 0x12 commands carry these values, in this order, in their first payload
			// byte.
			Assert.Equal(new byte[] { 16, 32, 0 }, cmd.Where(f => f[3] == 0x12).Select(f => f[4]));
			var blocchi = com.Tx.Where(f => f[0] == 0x81 && f[3] == 0x13).ToList();
			Assert.Equal(eraseOnly ? 0 : 3, blocchi.Count);
			// Image bytes sit between the 4-byte header and the checksum/end pair. Joined in order
			// across the three blocks, they rebuild all 2500 bytes.
			Assert.Equal(eraseOnly ? new byte[0] : img, blocchi.SelectMany(f => f.Skip(4).Take(f.Length - 6)).ToArray());
		}

		[Theory]
		[InlineData(0xC1, "Packet Error")]
		[InlineData(0xC2, "Checksum Error")]
		[InlineData(0xC3, "Flow Error")]
		[InlineData(0xE1, "Erase Error")]
		[InlineData(0x99, "Serial Data Error")]
		public void AnErrorReplyIsRetriedThenTheFlashStops(int code, string testo)
		{
			// Every 0x12 command is answered with the given error code.
			var com = new FakeCom { CmdErr = 0x12, Errore = (byte)code };
			var log = new List<string>();
			Action<string> h = log.Add;
			// NuovoLog is static, so the handler is removed in finally to keep other tests' logs
			// apart.
			COMHandle.NuovoLog += h;
			try
			{
				Assert.Equal(0, Run(com, new byte[10], false));
			}
			finally
			{
				COMHandle.NuovoLog -= h;
			}
			// The first try plus cfMAX_RETRY retries.
			Assert.Equal(FSMBoot.cfMAX_RETRY + 1, com.Tx.Count(f => f[3] == 0x12));
			Assert.Contains(log, s => s.Contains("RX64M Area Erase Command\r\n" + testo));
		}

		[Fact]
		public void EraseOnlyThenFlashWithARetriedStepThenResetThroughTheBootStandIn()
		{
			// Fails early when the pty shim is not preloaded.
			Assert.Contains("ptyshim", Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "");
			string dir = Path.Combine(Path.GetTempPath(), "m5flash" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string boot = Path.Combine(dir, "boot"), port = Path.Combine(dir, "com"), bin = Path.Combine(dir, "flash.bin");
			// The generated script starts the boot protocol on the boot pty. Its reset writes a
			// reset file in dir, which the last assertion checks.
			File.WriteAllText(Path.Combine(dir, "dev.py"), "import sys\nsys.path.insert(0, '" + Stubs() + "')\nimport m5boot\n" +
				"class Dev:\n\tboot_mode, state_dir = True, '" + dir + "'\n\tdef reset(self): open(self.state_dir + '/reset', 'w').close()\n" +
				"m5boot.start('" + boot + "', Dev())\n");
			var socat = Process.Start("socat", "pty,raw,echo=0,link=" + boot + " pty,raw,echo=0,link=" + port);
			var py = Process.Start("python3", Path.Combine(dir, "dev.py"));
			try
			{
				for (int i = 0; i < 50 && !File.Exists(port); i++)
					Thread.Sleep(100);
				byte[] img = Enumerable.Range(0, 3000).Select(i => (byte)(i * 13)).ToArray();
				string m5f = Path.Combine(dir, "fw.M5F");
				File.WriteAllBytes(m5f, System.Text.Encoding.ASCII.GetBytes("M5;0;1;;m5_rx64m.bin;HS\n").Concat(img).ToArray());
				// A one-byte flash.bin lets the erase-only run show that it deletes the file.
				File.WriteAllBytes(bin, new byte[] { 1 });
				var flash = new FSMFlash();
				Assert.True(flash.Flash(port, m5f, true, FSMFlash.EnumProgramCaller.RENRORIX));
				Assert.False(File.Exists(bin));
				// fail_once makes one step fail once; the retried run still succeeds, and the file
				// is consumed.
				File.WriteAllText(Path.Combine(dir, "fail_once"), "13 E2");
				Assert.True(flash.Flash(port, m5f, false, FSMFlash.EnumProgramCaller.RENRORIX));
				Assert.Equal(img, File.ReadAllBytes(bin));
				Assert.False(File.Exists(Path.Combine(dir, "fail_once")));
				Assert.True(FSMFlash.ResetMicro(port));
				Assert.True(File.Exists(Path.Combine(dir, "reset")));
			}
			finally
			{
				py.Kill();
				socat.Kill();
			}
		}

		[Fact]
		public void InstallRunsTheInstallerStandInAndShowsItsResult()
		{
			// Stubs goes first in PATH so the installer command resolves to the script there. A
			// fresh state folder makes the first run install and the second find the driver
			// already installed.
			Environment.SetEnvironmentVariable("PATH", Stubs() + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
			Environment.SetEnvironmentVariable("M5DRIVER_STATE", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
			Assert.EndsWith("installed.\r\nDriver installed.\r\n", new LibM5DriverInstall.FormM5Install().Installa());
			Assert.Contains("already installed", new LibM5DriverInstall.FormM5Install().Installa());
		}
	}
}
