/*
 * Serves files from one folder over HTTP on the loopback address. The constructor picks a free
 * port and starts an HttpListener on it, then starts a background thread that answers each request
 * with the named file or a 404. Dispose closes the listener, which stops that thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// The cloud for a run: serves book files from a folder over HTTP on this machine (127.0.0.1),
/// so GameCore.GoogleSheet.url can point at it.
/// </summary>
public class BookServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly string url;

    public BookServer(string folder)
    {
        // Port 0 makes the system pick a free port; the probe is stopped so HttpListener can bind
        // it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        url = "http://127.0.0.1:" + port + "/{0}.json";
        new Thread(() => Serve(folder)) { IsBackground = true }.Start();
    }

    void Serve(string folder)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            // Dispose closes the listener, which makes GetContext throw and ends this thread.
            try { context = listener.GetContext(); } catch (Exception) { return; }
            // GetFileName keeps only the last path segment, so a request for /x/balance.json reads
            // balance.json from the folder.
            string path = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
            byte[] body = File.Exists(path) ? File.ReadAllBytes(path) : Encoding.UTF8.GetBytes("not found");
            context.Response.StatusCode = File.Exists(path) ? 200 : 404;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
