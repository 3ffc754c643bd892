// Stand-in for the product's back end (not rebuilt): answers on 127.0.0.1 from a folder of files named after the request paths.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// GET /geolocations/guess is answered with &lt;folder&gt;/geolocations/guess.json (or with
/// &lt;folder&gt;/geolocations/guess when that file exists, e.g. media). The method and the query
/// string are ignored; a path with no file gets 404.
/// </summary>
public class HostServer
{
    private readonly HttpListener _Listener = new HttpListener();
    private readonly string _Folder;

    public int Port { get; private set; }

    /// <summary>The server host the native app gives the scripts, e.g. "http://127.0.0.1:18765/".</summary>
    public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

    public HostServer(string folder, int port)
    {
        _Folder = folder;
        Port = port > 0 ? port : FreePort();
        _Listener.Prefixes.Add(Url);
    }

    private static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Start()
    {
        _Listener.Start();
        Task.Run(Serve);
    }

    public void Stop()
    {
        _Listener.Close();
    }

    private async Task Serve()
    {
        while (_Listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _Listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(context);
            }
            catch (Exception)
            {
                // The client hung up (an aborted download); the next request is still answered.
            }
        }
    }

    private void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath.Trim('/');
        string file = Path.Combine(_Folder, path);
        if (!File.Exists(file)) file += ".json";
        HttpListenerResponse response = context.Response;
        try
        {
            if (File.Exists(file))
            {
                byte[] body = File.ReadAllBytes(file);
                response.StatusCode = 200;
                response.ContentType = file.EndsWith(".json") ? "application/json" : "application/octet-stream";
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                response.StatusCode = 404;
            }
            Console.WriteLine("server: " + context.Request.HttpMethod + " /" + path + " " + response.StatusCode);
        }
        finally
        {
            response.Close();
        }
    }
}
