using System;
using System.Windows.Forms;

namespace LibM5Display
{
	public class usrM5Display : UserControl
	{
		public enum enumZoomDislpaly { Zoom, Strecth }

		public enumZoomDislpaly ZoomDislpaly;
		public bool EseguiSendDiplay;

		public void formM5conn_Key(Keys k) { throw new NotImplementedException("J9"); }
		public void formM5conn_KeyPress(KeyPressEventArgs e) { throw new NotImplementedException("J9"); }
		public void MemorizzaM5IP(string ip) { throw new NotImplementedException("J9"); }
		public void StartTh(string caller) { throw new NotImplementedException("J9"); }
		public void StopTh() { throw new NotImplementedException("J9"); }
		public bool ToggleStatistics() { throw new NotImplementedException("J9"); }
		public void setValTasti(int a, int b) { throw new NotImplementedException("J9"); }
	}
}
