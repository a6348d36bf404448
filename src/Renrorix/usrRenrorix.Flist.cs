using System;

namespace Renrorix
{
	public partial class usrRenrorix
	{
		public void ShowHFLST(string modsv) { throw new NotImplementedException("J5"); }
		public void ShowCustomCmd(string modsv) { throw new NotImplementedException("J5"); }
		public void CmdDTIMEActive(bool active) { throw new NotImplementedException("J5"); }
	}
}
