/*
 * Wraps three user32 calls. SetCursorPosition moves the pointer to screen coordinates, and
 * MouseEvent presses or releases a button wherever the pointer is now, reading its position first.
 * Also declares the layout of the port record inside a device-change message.
 */
using System.Runtime.InteropServices;

namespace Renrorix
{
	/// <summary>
	/// Moves the cursor and clicks through the operating system's calls.
	/// </summary>
	public class MouseOperations
	{
		/// <summary>
		/// The values go to mouse_event unchanged, and each one is a single press or release, so a
		/// full click takes a Down followed by its Up.
		/// </summary>
		public enum MouseEventFlags
		{
			LeftDown = 0x2,
			LeftUp = 0x4,
			RightDown = 0x8,
			RightUp = 0x10
		}

		/// <summary>
		/// Sequential layout keeps X before Y, matching the native point that GetCursorPos fills
		/// in.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct MousePoint
		{
			public int X;
			public int Y;
		}

		[DllImport("user32.dll")]
		private static extern bool SetCursorPos(int x, int y);

		[DllImport("user32.dll")]
		private static extern bool GetCursorPos(out MousePoint p);

		[DllImport("user32.dll")]
		private static extern void mouse_event(int flags, int dx, int dy, int data, int extra);

		public static void SetCursorPosition(int x, int y)
		{
			SetCursorPos(x, y);
		}

		public static void MouseEvent(MouseEventFlags f)
		{
			MousePoint p;
			GetCursorPos(out p);
			mouse_event((int)f, p.X, p.Y, 0, 0);
		}
	}

	public class UsbNotification
	{
		/// <summary>
		/// The port part of a device-change message.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct DEV_BROADCAST_PORT
		{
			public int dbcp_size;
			public int dbcp_devicetype;
			public int dbcp_reserved;
			/// <summary>
			/// ByValTStr with SizeConst 255 marshals the name as a fixed inline block of 255
			/// characters, not as a pointer.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
			public string dbcp_name;
		}
	}
}
