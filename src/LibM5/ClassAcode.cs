using System;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5
{
	/// <summary>
	/// The device's access code: above level L0 every command carries it in front, as "ACODE=code;".
	/// </summary>
	public class ClassAcode
	{
		public static string Acode = "";
		public static string Livello = "L0";

		public static string AccodaPwdIfNoL0(string cmd)
		{
			if (Livello != "L0" && Acode.Length > 0)
			{
				return "ACODE=" + Acode + ";" + cmd;
			}
			return cmd;
		}

		/// <summary>
		/// Takes the access code's own answer (the first one) out of the reply.
		/// </summary>
		public static string TogliRxOkAcode(string tx, string rx)
		{
			try
			{
				if (tx.StartsWith("ACODE=") && rx.IndexOf(';') >= 0)
				{
					return rx.Substring(rx.IndexOf(';') + 1);
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				ProjectData.ClearProjectError();
			}
			return rx;
		}
	}
}
