using System;

namespace Renrorix
{
	public partial class usrRenrorix
	{
		public void InitDownload(LibM5.ClassM5Dut m5dut, LibM5.ClassImpostazioniRenrorix imp, LibConnectionType.ClassConnection c) { throw new NotImplementedException("J11"); }
	}
}
