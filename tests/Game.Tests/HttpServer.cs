/*
 * Stands in for remote hosts by listening on a free loopback port and setting HttpClient's default
 * proxy to it, so requests made through that proxy arrive here. One background thread handles one
 * connection at a time: it reads the request line, then the headers up to the blank line, then the
 * body sized by Content-Length. It records the request line and body, writes the current Status
 * and Body, and closes the connection. Dispose stops the listener, which makes the waiting accept
 * throw a SocketException that ends the thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// A small HTTP server on 127.0.0.1 that the code's fixed host names reach through the proxy
/// setting. It records each request (request line, then body) and answers with Status and Body.
/// </summary>
public sealed class HttpServer : IDisposable
{
    /// <summary>
    /// Port 0 lets the system choose a free port, which is read back from LocalEndpoint after
    /// Start.
    /// </summary>
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// The server thread adds to this list under a lock on the list itself.
    /// </summary>
    public readonly List<string> Requests = new List<string>();
    /// <summary>
    /// Status and Body are read for each request, so a test can change them between requests.
    /// </summary>
    public int Status = 200;
    public string Body = "";

    public HttpServer()
    {
        listener.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        // A background thread does not keep the test process alive.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        try
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string request = reader.ReadLine(), line;
                    int length = 0;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                        if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                        {
                            // Substring(15) skips the 15 characters of "Content-Length:".
                            length = int.Parse(line.Substring(15).Trim());
                        }
                    }
                    char[] body = new char[length];
                    reader.ReadBlock(body, 0, length);
                    lock (Requests)
                    {
                        Requests.Add(request + "\n" + new string(body));
                    }
                    byte[] content = Encoding.UTF8.GetBytes(Body);
                    // Content-Length counts the UTF-8 bytes of Body. Connection: close matches the
                    // disposal of each client after a single reply.
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + Status + " X\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(content, 0, content.Length);
                }
            }
        }
        catch (SocketException)
        {
        }
    }

    public void Dispose()
    {
        listener.Stop();
    }
}
