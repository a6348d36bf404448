/*
 * Describes a board by product name, a presence flag for each of two microcontrollers, boot
 * strings and a speed type, and sorts that presence into one of three layouts. Check_micro_board
 * reads the RX21A and RX64M flags of a Board_desc and returns a microOnBoard value, sending any
 * exception to Module1.MsgErrFile instead of throwing.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows.Forms;
using System.Diagnostics;
namespace M5FlashLib
{
	[StandardModule]
	public sealed class Board
	{
		public struct Board_desc
		{
			public string Product;
			public string BootRX21A;
			public string BootRX64M;
			/// <summary>
			/// Presence flag: Check_micro_board treats 1 as present and 0 as absent.
			/// </summary>
			public byte RX21A;
			public byte RX64M;
			public Board.EnumSpeedType ComSpeedType;
			public Board_desc(string aProduct, byte aRX21A, byte aRX64M, string aBootRX21A, string aBootRX64M, Board.EnumSpeedType aComSpeedType)
			{
				this.Product = aProduct;
				this.RX21A = aRX21A;
				this.RX64M = aRX64M;
				this.BootRX21A = aBootRX21A;
				this.BootRX64M = aBootRX64M;
				this.ComSpeedType = aComSpeedType;
			}
		}
		public enum EnumMicroType : byte
		{
			RX21A = 0,
			RX64M = 1
		}
		public enum microOnBoard : byte
		{
			RX21A_ONLY = 0,
			RX64M_ONLY = 1,
			RX21A_AND_RX64M = 2
		}
		public enum EnumSpeedType : byte
		{
			LS = 0,
			HS = 1
		}
		public const byte MAX_HWCODE_NUM = 15;
		public const byte MICRO_MAX_NUM = 2;
		public const short PID_7018_15M = 28696;
		public const short PID_7019_30M = 28697;
		/// <summary>
		/// Starts at MAX_HWCODE_NUM (15) rather than zero.
		/// </summary>
		public static byte BoardConnected = MAX_HWCODE_NUM;
		public static string LS_com = "LS";
		public static string HS_com = "HS";
		/// <summary>
		/// Indexes 0 and 1 match the EnumMicroType values, and index 2 holds an error label.
		/// </summary>
		public static string[] micro_str = new string[]{ "RX21A", "RX64M", "ERROR" };
		public static Board.microOnBoard Check_micro_board(ref Board.Board_desc board_current)
		{
			Board.microOnBoard result = default(Board.microOnBoard);
			try
			{
				if (board_current.RX21A == 1 & board_current.RX64M == 0)
				{
					result = Board.microOnBoard.RX21A_ONLY;
				}
				else
				{
					if (board_current.RX21A == 0 & board_current.RX64M == 1)
					{
						result = Board.microOnBoard.RX64M_ONLY;
					}
					else
					{
						if (board_current.RX21A == 1 & board_current.RX64M == 1)
						{
							result = Board.microOnBoard.RX21A_AND_RX64M;
						}
						else
						{
							// Any other flag pair lands here, e.g. RX21A=0 with RX64M=0, or a flag
							// of 2, so the caller gets RX21A_ONLY.
							result = Board.microOnBoard.RX21A_ONLY;
						}
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Module1.MsgErrFile("Error source: " + ex.Source + "\r\n" + "\r\nError StackTrace: " + ex.StackTrace + "\r\n" + "\r\nError Message: " + ex.Message);
				ProjectData.ClearProjectError();
			}
			// After a caught exception, result still holds its default 0, which is RX21A_ONLY.
			return result;
		}
	}
}
