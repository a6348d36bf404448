/*
 * Starts WebServerAsync on a free loopback port and checks routing. Requests to cmd and key reach
 * the CmdRenrorix and Tasto handlers, which set the reply through ref.
 */
using System.Net;
using System.Net.Sockets;
using LibWebServer;
using Xunit;

namespace Renrorix.Tests
{
	public class WebServerTests
	{
		[Fact]
		public void RoutesCommandKeyAndUnknownPath()
		{
			// Port 0 lets the system pick a free port; the listener is then stopped so the server
			// can take that port.
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			WebServerAsync.Port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			var srv = new WebServerAsync();
			srv.CmdRenrorix += (string c, ref string rx) => rx = "rx " + c;
			srv.Tasto += (string k, ref string rx) => rx = "key " + k;
			string sHttp = "";
			srv.ServerStarAsynchronously(ref sHttp);
			var wc = new WebClient();
			Assert.Equal("rx XYZ?", wc.DownloadString(sHttp + "cmd?c=XYZ%3F"));
			Assert.Equal("key UP", wc.DownloadString(sHttp + "key?k=UP"));
			var ex = Assert.Throws<WebException>(() => wc.DownloadString(sHttp + "nothing"));
			Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)ex.Response).StatusCode);
		}
	}
}
