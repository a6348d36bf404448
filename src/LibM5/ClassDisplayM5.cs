using System;

namespace LibM5
{
	public class ClassDisplayM5
	{
		public LibM5Display.usrM5Display Display;

		public void ShowDialogChangeColor()
		{
			throw new NotImplementedException("J9");
		}
	}
}
