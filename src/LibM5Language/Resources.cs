/*
 * Reads the embedded UTF-8 text resource anew on each access; a missing resource gives a null
 * stream that makes StreamReader throw, and the caught error yields an empty string.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace LibM5Language.My.Resources
{
	internal static class Resources
	{
		internal static string Software_reference
		{
			get
			{
				try
				{
					using (var sr = new System.IO.StreamReader(typeof(Resources).Assembly.GetManifestResourceStream("LibM5Language.Resources.Software_reference.txt"), System.Text.Encoding.UTF8))
					{
						return sr.ReadToEnd();
					}
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception eex = ex;
					ProjectData.ClearProjectError();
				}

				return "";
			}
		}
	}
}
