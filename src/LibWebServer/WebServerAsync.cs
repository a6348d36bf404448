/*
 * Serves a control page from an HttpListener bound to the loopback address. Each callback ends its
 * request and at once starts waiting for the next before serving, so requests can run in parallel
 * on different threads. Servi picks a route by path: the page, a PNG snapshot of Led, or the
 * command, key, mouse and character routes that raise events with their query values. The command
 * and key handlers set the reply text by ref. Desktop and Led are static and shared by every
 * instance; until they are set, display and mouse requests end in status 500.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace LibWebServer
{
	/// <summary>
	/// Remote control of the console through a web page on 127.0.0.1:Port. Every request is served on the
	/// thread-pool thread of its own callback; each route raises its event.
	/// </summary>
	public class WebServerAsync
	{
		/// <summary>
		/// The handler writes the text sent back as the HTTP reply into Rx.
		/// </summary>
		public delegate void CmdRenrorixEventHandler(string Cmd, ref string Rx);
		public delegate void TastoEventHandler(string Tasto, ref string RxTasto);
		public delegate void MouseXYEventHandler(double x_perc, double y_perc, short w, int h);
		public delegate void KeyPressCharEventHandler(string key);
		public event CmdRenrorixEventHandler CmdRenrorix;
		public event TastoEventHandler Tasto;
		public event MouseXYEventHandler MouseXY;
		public event KeyPressCharEventHandler KeyPressChar;

		public static Form Desktop;
		public static Control Led;
		public static int Port = 8080;
		private HttpListener listener;

		public static class LogSafe
		{
			/// <summary>
			/// Off by default; while false, Scrivi writes nothing.
			/// </summary>
			public static bool EseguiLog;

			public static void Scrivi(string s)
			{
				try
				{
					if (EseguiLog)
						Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " WebServer " + s);
				}
				catch (Exception ex)
				{
					ProjectData.SetProjectError(ex);
					Exception eex = ex;
					ProjectData.ClearProjectError();
				}
			}
		}

		/// <summary>
		/// Clicks on the image send the point as percentages of the image size. g chains each fetch
		/// onto the previous one, so requests go out one at a time in click order and the last
		/// reply text lands in the pre block. The image is reloaded every second with a timestamp
		/// query so the browser does not reuse a cached copy.
		/// </summary>
		private const string Pagina = @"<!DOCTYPE html><html><head><meta charset=utf-8><title>Renrorix</title></head><body>
<img id=d src=display.png style='cursor:crosshair;border:1px solid' onclick=""g('mouse?x='+event.offsetX*100/this.width+'&y='+event.offsetY*100/this.height)""><br>
<button onclick=""g('key?k=UP')"">UP</button><button onclick=""g('key?k=DOWN')"">DOWN</button><button onclick=""g('key?k=LEFT')"">LEFT</button><button onclick=""g('key?k=RIGHT')"">RIGHT</button><button onclick=""g('key?k=ENTER')"">ENTER</button><button onclick=""g('key?k=ESC')"">ESC</button><br>
<input id=cmd placeholder=command><button id=send onclick=""g('cmd?c='+encodeURIComponent(cmd.value))"">Send</button>
<input id=ch placeholder=chars oninput=""g('char?c='+encodeURIComponent(this.value));this.value=''""><pre id=rx></pre>
<script>var q=Promise.resolve();function g(u){q=q.then(()=>fetch(u)).then(r=>r.text()).then(t=>rx.textContent=t,e=>0)}
setInterval(function(){d.src='display.png?'+Date.now()},1000)</script></body></html>";

		public void ServerStarAsynchronously(ref string sHttp)
		{
			try
			{
				// sHttp is filled in before Start, so the caller gets the address even when
				// starting fails.
				sHttp = "http://127.0.0.1:" + Port.ToString() + "/";
				listener = new HttpListener();
				listener.Prefixes.Add(sHttp);
				listener.Start();
				listener.BeginGetContext(new AsyncCallback(OnRichiesta), null);
				LogSafe.Scrivi("started " + sHttp);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				LogSafe.Scrivi(eex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void OnRichiesta(IAsyncResult ar)
		{
			try
			{
				HttpListenerContext ctx = listener.EndGetContext(ar);
				// Waiting for the next request starts before this one is served, so a slow handler
				// does not hold up others. If EndGetContext throws, for example after the listener
				// stops, no new wait starts and the loop ends.
				listener.BeginGetContext(new AsyncCallback(OnRichiesta), null);
				Servi(ctx);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				LogSafe.Scrivi(eex.Message);
				ProjectData.ClearProjectError();
			}
		}

		private void Servi(HttpListenerContext ctx)
		{
			try
			{
				var q = ctx.Request.QueryString;
				string tipo = "text/plain; charset=utf-8", rx = "";
				byte[] body = null;
				LogSafe.Scrivi(ctx.Request.RawUrl);
				// AbsolutePath leaves out the query, so the page's "display.png?time" reloads
				// still match the display route.
				switch (ctx.Request.Url.AbsolutePath)
				{
					case "/":
						rx = Pagina;
						tipo = "text/html; charset=utf-8";
						break;
					case "/display.png":
						// A failed snapshot answers 500 with an empty body.
						if ((body = DisplayPng()) == null)
							ctx.Response.StatusCode = 500;
						tipo = "image/png";
						break;
					case "/cmd":
						// A missing c reaches the handler as null, while the key route passes an
						// empty string instead.
						CmdRenrorix?.Invoke(q["c"], ref rx);
						break;
					case "/key":
						Tasto?.Invoke(q["k"] ?? "", ref rx);
						break;
					case "/mouse":
						// A missing or non-numeric x or y makes Parse throw, which answers 500.
						// Example: Led is 200x100 at screen (300,400), and x=25, y=50 give the
						// point (350,450). With the form at (100,200) and 800x600, the handler
						// gets 31.25 and 41.67.
						double x = double.Parse(q["x"], CultureInfo.InvariantCulture), y = double.Parse(q["y"], CultureInfo.InvariantCulture);
						// the handler takes percentages of the form's rectangle: the clicked point of the display in it
						MethodInvoker clic = () =>
						{
							Point p = Led.PointToScreen(new Point((int)Math.Round(x * Led.Width / 100), (int)Math.Round(y * Led.Height / 100)));
							MouseXY?.Invoke((p.X - Desktop.Left) * 100.0 / Desktop.Width, (p.Y - Desktop.Top) * 100.0 / Desktop.Height, (short)Desktop.Width, Desktop.Height);
						};
						// Invoke waits for the UI thread, so the reply is sent only after the
						// handler has run.
						if (Desktop != null && Desktop.InvokeRequired)
							Desktop.Invoke(clic);
						else
							clic();
						break;
					case "/char":
						KeyPressChar?.Invoke(q["c"]);
						break;
					default:
						ctx.Response.StatusCode = 404;
						rx = "Not found";
						break;
				}
				// Text routes, and failed snapshots with no bytes, send rx as UTF-8.
				if (body == null)
					body = Encoding.UTF8.GetBytes(rx);
				ctx.Response.ContentType = tipo;
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				LogSafe.Scrivi(eex.Message);
				ctx.Response.StatusCode = 500;
				ProjectData.ClearProjectError();
			}
			finally
			{
				// Close runs in finally, so every request gets an answer and its connection is
				// released.
				ctx.Response.Close();
			}
		}

		/// <summary>The display control drawn on the UI thread and encoded as PNG.</summary>
		private byte[] DisplayPng()
		{
			byte[] png = null;
			try
			{
				// From a worker thread the method calls itself on the UI thread, where
				// InvokeRequired is false and the bitmap is drawn.
				if (Led.InvokeRequired)
					return (byte[])Led.Invoke(new Func<byte[]>(DisplayPng));
				// The bitmap has the size of Led; a zero width or height makes Bitmap throw, which
				// ends in null.
				using (var bmp = new Bitmap(Led.Width, Led.Height))
				using (var ms = new MemoryStream())
				{
					Led.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
					bmp.Save(ms, ImageFormat.Png);
					png = ms.ToArray();
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Exception eex = ex;
				LogSafe.Scrivi(eex.Message);
				ProjectData.ClearProjectError();
			}
			return png;
		}
	}
}
