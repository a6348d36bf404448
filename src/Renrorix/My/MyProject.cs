/*
 * Gives the program one shared Visual Basic Computer object and a set of picture properties. Every
 * picture property builds a new blank 16x16 bitmap on each read. Two reads of the same property
 * therefore return different objects, and each caller owns the bitmap it receives.
 */
using System.Drawing;
using Microsoft.VisualBasic.Devices;

namespace Renrorix.My
{
	internal static class MyProject
	{
		/// <summary>
		/// Created the first time the class is used, then shared by every caller.
		/// </summary>
		public static readonly Computer Computer = new Computer();
	}
}

namespace Renrorix.My.Resources
{
	/// <summary>
	/// The program's pictures: each one is a blank 16x16 bitmap.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// Every property below goes through here. Nothing is cached, so drawing on a returned
		/// bitmap never changes what the next reader gets.
		/// </summary>
		private static Bitmap Vuota()
		{
			return new Bitmap(16, 16);
		}

		internal static Bitmap folder_open_icon { get { return Vuota(); } }
		internal static Bitmap folder { get { return Vuota(); } }
		internal static Bitmap refresh { get { return Vuota(); } }
		internal static Bitmap delete1 { get { return Vuota(); } }
		internal static Bitmap refresh1 { get { return Vuota(); } }
		internal static Bitmap database { get { return Vuota(); } }
		internal static Bitmap edit { get { return Vuota(); } }
		internal static Bitmap zoom_in { get { return Vuota(); } }
		internal static Bitmap zoom_out { get { return Vuota(); } }
		internal static Bitmap monitor { get { return Vuota(); } }
		internal static Bitmap tool1 { get { return Vuota(); } }
		internal static Bitmap icons8globe16 { get { return Vuota(); } }
		internal static Bitmap icons8greatbritain16 { get { return Vuota(); } }
		internal static Bitmap icons8france16 { get { return Vuota(); } }
		internal static Bitmap icons8italy16 { get { return Vuota(); } }
		internal static Bitmap icons8china16 { get { return Vuota(); } }
		internal static Bitmap icons8germany16 { get { return Vuota(); } }
		internal static Bitmap icons8turkey48 { get { return Vuota(); } }
		internal static Bitmap info { get { return Vuota(); } }
		internal static Bitmap globe { get { return Vuota(); } }
		internal static Bitmap icons8france48 { get { return Vuota(); } }
	}
}
