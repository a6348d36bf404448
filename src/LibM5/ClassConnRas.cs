using System;
using System.Windows.Forms;
using LibCtrl;

namespace LibM5
{
	public class ClassConnRas
	{
		public enum Stati
		{
			Start,
			DISCONNECTED,
			CONNECTING,
			CONNECTED
		}

		public class dataDispose
		{
			public Form form;
			public int timeoutms;
		}

		public delegate void ConnectedEventHandler();
		public event ConnectedEventHandler Connected;

		public bool IsConnected;
		public Stati Status;
		public ClassFlist Flist;
		public bool AbilitaConnessione;
		public ClassLedCircle ledppp;
		public ListBox listboxHandles;
		public IDisposable dialer;

		public bool this[string desc]
		{
			set { throw new NotImplementedException("J3"); }
		}

		public void PrintLog(string s) { throw new NotImplementedException("J3"); }
		public void CambiaStato(Stati s, string caller, bool b) { throw new NotImplementedException("J3"); }
		public void USBinitialState(bool b) { throw new NotImplementedException("J3"); }
		public void USB_plug() { throw new NotImplementedException("J3"); }
		public void USB_umplug() { throw new NotImplementedException("J3"); }
		public void DisconnectUdpeCicloComm() { throw new NotImplementedException("J3"); }
		public void _waitDisconnectFunc(int ms, bool b) { throw new NotImplementedException("J3"); }
		public void SetEntry(string entryName) { throw new NotImplementedException("J3"); }
		public void disposeTh(dataDispose d) { throw new NotImplementedException("J3"); }
		public void ReleaseHandles() { throw new NotImplementedException("J3"); }
	}
}
