/*
 * Carries out the RX64M boot-mode commands of a flash run as a polled state machine. Each command
 * method is called again and again, and on each call it does the sub-step chosen by RX64M_Sts:
 * send a frame, read the reply, or check it. It returns 0 while the command is in progress, 1 once
 * the device acknowledged it, and cf_ERROR on failure with the reason in vfFSMErrorHandle.
 * RX64M_Send builds and writes frames through vfCOMHandle; RX64M_Receive copies replies into
 * RX64M_RX_Buf for RX64M_Check_Reply. RX64M_change_sts and sTransitionFSM move on and clear the
 * sub-state, and progress goes out through the shared FSMProgressHandle.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace M5FlashLib
{
	/// <summary>
	/// Progress shared with the caller: Percent is set as steps and blocks finish, and ProgressStr
	/// with Verbose after each acknowledged command.
	/// </summary>
	public class FSMProgressHandle
	{
		public string ProgressStr = "";
		public bool Verbose;
		public int Percent;
	}

	public partial class FSMBoot
	{
		public enum eBootModes : byte
		{
			cfERASE_ONLY = 0,
			cfPROGRAM = 1
		}
		// vfActualState: running, done, or 0 when the retries are used up
		public const ushort cfFSM_RUNNING = 100;
		public const ushort cfFSM_DONE = 101;
		/// <summary>
		/// Retries each step gets; RX64M_change_sts restores it when a step begins.
		/// </summary>
		public const byte cfMAX_RETRY = 3;
		/// <summary>
		/// Most bytes of image data carried by one SOD frame.
		/// </summary>
		public const int cfBLOCK = 1024;
		/// <summary>
		/// First flash address written; the image is placed from here upward.
		/// </summary>
		public const uint cfFLASH_START = 0xFFC00000u;
		/// <summary>
		/// Returned by a command method when the command failed.
		/// </summary>
		private const ushort cf_ERROR = 0xFFFF;
		// vfProgrammingBaudRate is in hundreds of bit/s
		private const uint RX64M_BIT_RATE_UNIT = 100;
		private byte error_retry = cfMAX_RETRY;
		/// <summary>
		/// Reason for the last failure: a command name and an error text on two lines.
		/// </summary>
		internal string vfFSMErrorHandle = "";
		private string vfStrErrorString = "";
		private ushort vfActualState = cfFSM_RUNNING;
		/// <summary>
		/// Step number within the command sequence; RX64M_change_sts turns it into a percentage.
		/// </summary>
		private byte RX64M_Fsm_Status;
		/// <summary>
		/// Sub-step within the current command; 0 is the send sub-step in each command method.
		/// </summary>
		private byte RX64M_Sts;
		/// <summary>
		/// Copy of the last reply frame, sized to that frame.
		/// </summary>
		private byte[] RX64M_RX_Buf = new byte[0];
		private byte[] RX64M_TX_Buf;
		private ushort vfProgrammingBaudRate;
		private eBootModes vfBootModeActive;
		private COMHandle vfCOMHandle;
		private FSMProgressHandle vfFSMProgressHandle;
		/// <summary>
		/// Firmware bytes written from cfFLASH_START on.
		/// </summary>
		private byte[] vfImage;
		/// <summary>
		/// Index of the next 1024-byte block to send during programming.
		/// </summary>
		private int vfBlock;
		/// <summary>
		/// 16 bytes sent by ID Code Setting and expected back from ID Code Acquisition.
		/// </summary>
		private byte[] vfIdCode = new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };

		public FSMBoot(COMHandle com, FSMProgressHandle progress, byte[] image, eBootModes mode, ushort baudRate)
		{
			vfCOMHandle = com;
			vfFSMProgressHandle = progress;
			vfImage = image;
			vfBootModeActive = mode;
			vfProgrammingBaudRate = baudRate;
		}

		/// <summary>
		/// Goes through the static COMHandle.Log, so the lines reach every NuovoLog subscriber.
		/// </summary>
		private void Log(string s)
		{
			try
			{
				COMHandle.Log(s);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// vfActualState takes the state byte, and both state constants fit in a byte. Step and
		/// sub-state go back to 0, and reaching done forces 100 percent.
		/// </summary>
		private void sTransitionFSM(ref byte state)
		{
			try
			{
				vfActualState = state;
				RX64M_Fsm_Status = 0;
				RX64M_Sts = 0;
				if (state == cfFSM_DONE)
				{
					vfFSMProgressHandle.Percent = 100;
				}
				Log("FSM state " + state.ToString());
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		// Next step of RX64M_FSM: its sub-state and its retries start again
		private void RX64M_change_sts(ref byte state)
		{
			try
			{
				RX64M_Fsm_Status = state;
				RX64M_Sts = 0;
				error_retry = cfMAX_RETRY;
				// Progress counts 16 steps: step 8 gives 8 * 100 / 16 = 50 percent.
				vfFSMProgressHandle.Percent = state * 100 / 16;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		private void RX64M_command_change_status(ref byte st)
		{
			try
			{
				RX64M_Sts = st;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		// Frame: head (SOH 0x01, SOD 0x81 for data), length of command + data (2 bytes), command, data,
		// checksum making bytes 1 to the checksum add up to zero, ETX. Moves to sub-state 1.
		private void RX64M_Send(byte head, byte cmd, byte[] data)
		{
			try
			{
				int CSUM = 0;
				RX64M_TX_Buf = new byte[data.Length + 6];
				RX64M_TX_Buf[0] = head;
				RX64M_TX_Buf[1] = (byte)((data.Length + 1) >> 8);
				RX64M_TX_Buf[2] = (byte)(data.Length + 1);
				RX64M_TX_Buf[3] = cmd;
				Array.Copy(data, 0, RX64M_TX_Buf, 4, data.Length);
				for (int i = 1; i <= data.Length + 3; i++)
					CSUM += RX64M_TX_Buf[i];
				RX64M_TX_Buf[data.Length + 4] = (byte)(-CSUM);
				RX64M_TX_Buf[data.Length + 5] = 0x3;
				// sSerialWrite logs and drops its own errors, so the sub-state still moves to 1
				// and a failed write is noticed only when no reply comes.
				vfCOMHandle.sSerialWrite(ref RX64M_TX_Buf);
				byte st = 1;
				RX64M_command_change_status(ref st);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		// Reads one reply into RX64M_RX_Buf and moves to sub-state "next"; a timeout goes back to sub-state 0
		private ushort RX64M_Receive(string nome, byte next)
		{
			ushort functionReturnValue = default;
			try
			{
				var Byte_Received = vfCOMHandle.SerialRead_RX64M_Command();
				// A port error leaves the sub-state unchanged, so the next call reads again; when
				// a frame arrived the method returns 0.
				if ((Byte_Received < 0))
				{
					vfFSMErrorHandle = nome + "\r\n" + "Serial - General error";
					functionReturnValue = cf_ERROR;
				}
				else if ((Byte_Received > 0))
				{
					RX64M_RX_Buf = new byte[Byte_Received];
					Array.Copy(vfCOMHandle.afByteSerialBuffer, RX64M_RX_Buf, Byte_Received);
					RX64M_command_change_status(ref next);
				}
				else
				{
					byte st = 0;
					RX64M_command_change_status(ref st);
					vfFSMErrorHandle = nome + "\r\n" + "Serial - Timeout error";
					functionReturnValue = cf_ERROR;
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return functionReturnValue;
		}

		// Back to sub-state 0, then byte 3 must repeat the command; command | 0x80 carries the error code in byte 4
		private ushort RX64M_Check_Reply(byte cmd, string nome)
		{
			ushort functionReturnValue = cf_ERROR;
			try
			{
				byte st = 0;
				RX64M_command_change_status(ref st);
				// Example: a reply to 0x12 with 0x92 in byte 3 and 0xE1 in byte 4 gives "Erase
				// Error". Since the sub-state is already 0, the next call sends the command again.
				if ((RX64M_RX_Buf[3] == cmd))
				{
					return 1;
				}
				else if ((RX64M_RX_Buf[3] == (cmd | 0x80)))
				{
					switch (RX64M_RX_Buf[4])
					{
						case 0xC1: vfFSMErrorHandle = nome + "\r\n" + "Packet Error"; break;
						case 0xC2: vfFSMErrorHandle = nome + "\r\n" + "Checksum Error"; break;
						case 0xC3: vfFSMErrorHandle = nome + "\r\n" + "Flow Error"; break;
						case 0xD0: vfFSMErrorHandle = nome + "\r\n" + "Address Error"; break;
						case 0xD7: vfFSMErrorHandle = nome + "\r\n" + "Endian Error"; break;
						case 0xE1: vfFSMErrorHandle = nome + "\r\n" + "Erase Error"; break;
						case 0xE2: vfFSMErrorHandle = nome + "\r\n" + "Programming Error"; break;
						default: vfFSMErrorHandle = nome + "\r\n" + "Serial Data Error"; break;
					}
				}
				else
				{
					vfFSMErrorHandle = nome + "\r\n" + "Serial Data Error";
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return functionReturnValue;
		}

		private void RX64M_Progress(string passo)
		{
			try
			{
				// "Area Erase" is padded to 24 characters, so the OK marks of all steps line up in
				// one column.
				vfFSMProgressHandle.ProgressStr = passo.PadRight(24) + "--> OK";
				vfFSMProgressHandle.Verbose = true;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
		}

		// Sub-states: 0 send, 1 wait for the reply, 2 check it
		private ushort RX64M_Simple_Cmd(byte cmd, byte[] data, string passo)
		{
			ushort functionReturnValue = default;
			string nome = "RX64M " + passo + " Command";
			try
			{
				switch (RX64M_Sts)
				{
					case 0: RX64M_Send(0x1, cmd, data); break;
					// Once a frame arrives, the sub-state is 2 and the next call checks it.
					case 1: functionReturnValue = RX64M_Receive(nome, 2); break;
					case 2:
						functionReturnValue = RX64M_Check_Reply(cmd, nome);
						if (functionReturnValue == 1)
							RX64M_Progress(passo);
						break;
					// Any other sub-state resets to 0 and fails, so the next call starts over with
					// the send.
					default:
						{
							byte st = 0;
							RX64M_command_change_status(ref st);
							vfFSMErrorHandle = nome + "\r\n" + "Programming send command - Software error";
							functionReturnValue = cf_ERROR;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				vfStrErrorString = "Class name: FSMBoot\r\n\r\nError source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message;
				// After the exception is passed to Module1.MsgErr, the method returns 0, the same
				// as a sub-step still in progress.
				Module1.MsgErr(vfStrErrorString);
			}
			return functionReturnValue;
		}

		// Sub-states: 0 send, 1 wait, 2 check and write the reply back as data request, 3 wait for the data,
		// 4 check it (and compare the data with "atteso" when given)
		private ushort RX64M_Data_Cmd(byte cmd, string passo, byte[] atteso)
		{
			ushort functionReturnValue = default;
			string nome = "RX64M " + passo + " Command";
			try
			{
				switch (RX64M_Sts)
				{
					case 0: RX64M_Send(0x1, cmd, new byte[0]); break;
					case 1: functionReturnValue = RX64M_Receive(nome, 2); break;
					case 2:
						if (RX64M_Check_Reply(cmd, nome) == 1)
						{
							// The same reply frame, checksum and ETX included, is written back
							// unchanged to ask the device for the data.
							RX64M_TX_Buf = RX64M_RX_Buf;
							vfCOMHandle.sSerialWrite(ref RX64M_TX_Buf);
							byte st = 3;
							RX64M_command_change_status(ref st);
						}
						else
						{
							// Check_Reply has already set the sub-state to 0, so the next call
							// starts over by resending the command.
							functionReturnValue = cf_ERROR;
						}
						break;
					case 3: functionReturnValue = RX64M_Receive(nome, 4); break;
					case 4:
						functionReturnValue = RX64M_Check_Reply(cmd, nome);
						if (functionReturnValue == 1 && atteso != null)
						{
							for (int i = 0; i < atteso.Length; i++)
							{
								// A data reply has 4 header bytes before the data and a checksum
								// and ETX after it, so it needs atteso.Length + 6 bytes. Example:
								// ID Authentication Mode expects {0}, so the frame needs at least
								// 7 bytes with 0 in byte 4.
								if (RX64M_RX_Buf.Length < atteso.Length + 6 || RX64M_RX_Buf[4 + i] != atteso[i])
								{
									vfFSMErrorHandle = nome + "\r\n" + "Verify Error";
									// Verify failures return at once; the sub-state is already 0
									// from the reply check.
									return cf_ERROR;
								}
							}
						}
						if (functionReturnValue == 1)
							RX64M_Progress(passo);
						break;
					default:
						{
							byte st = 0;
							RX64M_command_change_status(ref st);
							vfFSMErrorHandle = nome + "\r\n" + "Programming send command - Software error";
							functionReturnValue = cf_ERROR;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				vfStrErrorString = "Class name: FSMBoot\r\n\r\nError source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message;
				Module1.MsgErr(vfStrErrorString);
			}
			return functionReturnValue;
		}

		private ushort RX64M_Synchronization_Cmd()
		{
			try
			{
				// Synchronization carries no data, only the command byte.
				return RX64M_Simple_Cmd(0x00, new byte[0], "Synchronization");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return cf_ERROR;
		}

		// Mode 0: no ID authentication needed
		private ushort RX64M_ID_Authentication_Mode_Acquisition_Cmd()
		{
			try
			{
				return RX64M_Data_Cmd(0x2C, "ID Authentication Mode", new byte[] { 0 });
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return cf_ERROR;
		}

		// Area 16 code flash, 32 data flash, 0 configuration area
		private ushort RX64M_Area_Erase_Cmd(byte area)
		{
			try
			{
				return RX64M_Simple_Cmd(0x12, new byte[] { area }, "Area Erase");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return cf_ERROR;
		}

		private ushort RX64M_Configuration_Clearing_Cmd()
		{
			try
			{
				return RX64M_Simple_Cmd(0x71, new byte[0], "Configuration Clearing");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return cf_ERROR;
		}

		// Sub-states: 0 send start and end address, 1 wait, 2 check; each accepted reply sends the next
		// block of the image as an SOD frame and waits again, after the last block the step ends.
		private ushort RX64M_Programming_Cmd()
		{
			ushort functionReturnValue = default;
			string nome = "RX64M Programming Command";
			try
			{
				switch (RX64M_Sts)
				{
					case 0:
						{
							// Addresses go most significant byte first. Example: a 2500-byte image
							// ends at 0xFFC009C3 and is sent as FF C0 00 00 FF C0 09 C3.
							uint fine = cfFLASH_START + (uint)vfImage.Length - 1;
							byte[] indirizzi = new byte[8];
							for (int i = 0; i < 4; i++)
							{
								indirizzi[i] = (byte)(cfFLASH_START >> (24 - 8 * i));
								indirizzi[4 + i] = (byte)(fine >> (24 - 8 * i));
							}
							// A timeout also sends the sub-state back here, so the addresses are
							// sent again and programming restarts at block 0.
							vfBlock = 0;
							RX64M_Send(0x1, 0x13, indirizzi);
							break;
						}
					case 1: functionReturnValue = RX64M_Receive(nome, 2); break;
					case 2:
						{
							functionReturnValue = RX64M_Check_Reply(0x13, nome);
							int inizio = vfBlock * cfBLOCK;
							if (functionReturnValue == 1 && inizio < vfImage.Length)
							{
								// The last block takes what is left: 2500 bytes go out as 1024,
								// 1024 and 452.
								byte[] blocco = new byte[Math.Min(cfBLOCK, vfImage.Length - inizio)];
								Array.Copy(vfImage, inizio, blocco, 0, blocco.Length);
								vfBlock++;
								RX64M_Send(0x81, 0x13, blocco);
								// Percent moves from about 62 to 68 during programming. After the
								// first 1024 of 2500 bytes it is (1000 + 40) / 16 = 65; after the
								// last block it is (1000 + 100) / 16 = 68.
								vfFSMProgressHandle.Percent = (1000 + 100 * (inizio + blocco.Length) / vfImage.Length) / 16;
								// RX64M_Send has moved to sub-state 1, and returning 0 keeps the
								// step running until the device acknowledges this block.
								functionReturnValue = 0;
							}
							else if (functionReturnValue == 1)
							{
								// Reached when the reply after the last block is acknowledged.
								RX64M_Progress("Programming");
							}
							break;
						}
					default:
						{
							byte st = 0;
							RX64M_command_change_status(ref st);
							vfFSMErrorHandle = nome + "\r\n" + "Programming send command - Software error";
							functionReturnValue = cf_ERROR;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				vfStrErrorString = "Class name: FSMBoot\r\n\r\nError source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message;
				Module1.MsgErr(vfStrErrorString);
			}
			return functionReturnValue;
		}

		// OFS0 and OFS1 left at their erased value
		private ushort RX64M_OFS_Setting_Cmd()
		{
			try
			{
				return RX64M_Simple_Cmd(0x72, new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, "OFS Setting");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return cf_ERROR;
		}

		// Little endian, as in the endian notification
		private ushort RX64M_Endian_Setting_Cmd()
		{
			try
			{
				return RX64M_Simple_Cmd(0x73, new byte[] { 0 }, "Endian Setting");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return cf_ERROR;
		}

		private ushort RX64M_ID_code_setting_Cmd()
		{
			try
			{
				// The 16 ID code bytes go as the command data.
				return RX64M_Simple_Cmd(0x28, vfIdCode, "ID Code Setting");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return cf_ERROR;
		}

		// The ID code read back must be the one just set
		private ushort RX64M_ID_code_acquisition_Cmd()
		{
			try
			{
				return RX64M_Data_Cmd(0x2A, "ID Code Acquisition", vfIdCode);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return cf_ERROR;
		}

		// 1: the read commands are protected
		private ushort RX64M_command_protection_setting_Cmd()
		{
			try
			{
				return RX64M_Simple_Cmd(0x75, new byte[] { 1 }, "Command Protection");
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				ProjectData.ClearProjectError();
			}
			return cf_ERROR;
		}
	}
}
