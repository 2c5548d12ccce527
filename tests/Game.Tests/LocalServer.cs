/*
 * Serves byte contents keyed by path over HTTP on loopback. Serve runs on a pool task, records
 * every request path and answers from Files. Files and Requests are both guarded by locking Files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>Serves files on 127.0.0.1 (a free port); other paths answer 404.</summary>
public sealed class LocalServer : IDisposable
{
	readonly HttpListener listener = new HttpListener ();
	public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]> ();
	public readonly List<string> Requests = new List<string> ();
	public readonly string Url;
	/// <summary>Answered instead of the files when it is not 200.</summary>
	public volatile int Status = 200;

	public LocalServer ()
	{
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		// Port 0 lets the system choose a free port. The probe is stopped so HttpListener can bind
		// that number.
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add (Url);
		listener.Start ();
		Task.Run (Serve);
	}

	void Serve ()
	{
		while (listener.IsListening) {
			HttpListenerContext c;
			// GetContext throws once Dispose closes the listener, which ends the loop.
			try { c = listener.GetContext (); } catch (Exception) { return; }
			string path = c.Request.Url.AbsolutePath.TrimStart ('/');
			byte[] body;
			lock (Files) { Requests.Add (path); Files.TryGetValue (path, out body); }
			// A non-200 Status answers that code even for a known path, but a found body is still
			// written.
			c.Response.StatusCode = Status != 200 ? Status : body == null ? 404 : 200;
			if (body != null) c.Response.OutputStream.Write (body, 0, body.Length);
			c.Response.Close ();
		}
	}

	public void Put (string path, string text) { Put (path, Encoding.UTF8.GetBytes (text)); }
	public void Put (string path, byte[] body) { lock (Files) Files [path] = body; }
	public int Count (string path) { lock (Files) return Requests.Count (r => r == path); }
	public void Dispose () { listener.Close (); }
}
