// Test helper: a small HTTP server on 127.0.0.1 that records each request's form fields and answers with
// the JSON the test gives for that API path.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Answers each request with the JSON the test's function gives for its path. A background thread
/// takes requests one at a time from an HttpListener on a loopback port that was free when the
/// server was made. It records each request's path and decoded form fields in Requests before
/// replying.
/// </summary>
public class FakeApi : IDisposable
{
    readonly HttpListener mListener = new HttpListener();
    readonly Func<string, Dictionary<string, string>, string> mAnswer;

    public readonly ConcurrentQueue<(string Path, Dictionary<string, string> Fields)> Requests = new();
    public readonly string Url;

    public FakeApi(Func<string, Dictionary<string, string>, string> answer)
    {
        mAnswer = answer;
        // Binding to port 0 makes the OS pick a free loopback port. The probe is stopped at once
        // so that the HttpListener can take that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        mListener.Prefixes.Add(Url + "/");
        mListener.Start();
        // As a background thread it does not keep the test process alive after the tests finish.
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (mListener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                // GetContext blocks until a request comes. Once Dispose stops the listener it
                // throws, and returning ends the thread.
                ctx = mListener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            var fields = new Dictionary<string, string>();
            // A body such as "a=1&b" gives a = "1" and b = "". If a name repeats, the last value
            // wins.
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                fields[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            string path = ctx.Request.Url.AbsolutePath;
            // The request is queued before the reply is written, so a test that has its answer can
            // already see the request.
            Requests.Enqueue((path, fields));
            // A null answer from the test's function becomes {"result":0}.
            byte[] reply = Encoding.UTF8.GetBytes(mAnswer(path, fields) ?? "{\"result\":0}");
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        }
    }

    public void Dispose()
    {
        mListener.Stop();
    }
}
