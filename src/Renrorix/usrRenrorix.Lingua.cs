using System;

namespace Renrorix
{
	public partial class usrRenrorix
	{
		public void ImpostaLingua() { throw new NotImplementedException("J17"); }
	}
}
