using System;
using System.Windows.Forms;
using LibConnectionType;
using LibCtrl;
using SPB;

namespace LibM5
{
	public class ClassM5Dut
	{
		public delegate void RasDisconnectedEventHandler();
		public event RasDisconnectedEventHandler RasDisconnected;

		public ClassConnection ConnType;
		public ClassConnRas RasDut;
		public ClassConnM5 ConnM5;
		public ClassM5TcpSocket M5TcpSocket;
		public ClassDisplayM5 DisplayM5;

		public ClassM5Dut(ClassLog.printLogDel printLog)
		{
			throw new NotImplementedException("J3");
		}

		public bool SendAsyncWait(string tx, ref string rx, object x, ref string err)
		{
			throw new NotImplementedException("J3");
		}

		public void CreateOjects(string entryName, ClassLedCircle ledStatusRas, Label lblRasStat, ClassLedCircle ledConnM5, ListBox listboxConnRas, TextBox txtPhoneBook, Label lblErrorRas, ClassLedCircle ledEventRas, LibM5Display.usrM5Display disp, string suffNumMedia, ClassLedCircle led11, TextBox txtLogRas, ClassUpDownLoad upDown, Label lblDeviceIp, SmoothProgressBar pbar, Label lblnbytesRx, TextBox txtlinkStat, ClassConnection c, Form form)
		{
			throw new NotImplementedException("J3");
		}

		public void CreateTcpUdp(string entryName, ClassLedCircle ledStatusRas, Label lblRasStat, ClassLedCircle ledConnM5, ListBox listboxConnRas, TextBox txtPhoneBook, Label lblErrorRas, ClassLedCircle ledEventRas, LibM5Display.usrM5Display disp, string suffNumMedia, ClassLedCircle led11, TextBox txtLogRas, ClassUpDownLoad upDown, Label lblDeviceIp, SmoothProgressBar pbar, Label lblnbytesRx, TextBox txtlinkStat, ClassConnection c, Form form)
		{
			throw new NotImplementedException("J3");
		}

		public void StartWaitRestartRas(int ms)
		{
			throw new NotImplementedException("J3");
		}

		public void StartDisconnectRas(int ms, string caller)
		{
			throw new NotImplementedException("J3");
		}
	}

	public class ClassConnM5
	{
		public bool SendAsyncWait(string tx, ref string rx, object x, ref string err)
		{
			throw new NotImplementedException("J3");
		}

		public void CloseSocket()
		{
			throw new NotImplementedException("J3");
		}
	}

	public class ClassM5TcpSocket
	{
		public void MemorizzaM5IP(string ip)
		{
			throw new NotImplementedException("J3");
		}
	}
}
