/*
 * Holds small shared helpers: the log callback type, a stopwatch that reports elapsed time through
 * Trace, and a static choice of form layout.
 */
using System;
using System.Diagnostics;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	public class ClassLog
	{
		public delegate void printLogDel(string s);
	}

	/// <summary>
	/// Times a piece of work and writes how long it took.
	/// </summary>
	public class ClassDebug
	{
		private readonly Stopwatch sw = new Stopwatch();
		private readonly bool attivo;

		public ClassDebug(bool attivo)
		{
			this.attivo = attivo;
			// Timing starts when the object is created, so Stop measures from construction.
			sw.Start();
		}

		public void Stop(string desc)
		{
			try
			{
				// The stopwatch stops even when tracing is off; only the output depends on attivo.
				sw.Stop();
				if (attivo)
				{
					Trace.WriteLine(desc + ": " + sw.ElapsedMilliseconds.ToString() + " ms");
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
		}
	}

	public class ClassFormAspect
	{
		public enum enumType
		{
			SoloDisplay,
			DisplayEConsolRenrorix,
			All
		}

		public static enumType tipo = enumType.All;
	}
}
