using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// An HTTP listener on this machine, on the port of the http_proxy setting that test.sh points
    /// at 127.0.0.1: it answers both the requests sent to it and those that the code sends to the
    /// addresses it names. It answers each with Body, or Status when that is not 200, and keeps
    /// what it received.
    /// </summary>
    public class LocalServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public string Url { get; }
        public int Status { get; set; } = 200;
        public string Body { get; set; } = string.Empty;
        public List<(string Url, string Body, string UserAgent)> Requests { get; } = new List<(string, string, string)>();

        public LocalServer()
        {
            var proxy = Environment.GetEnvironmentVariable("http_proxy");
            Assert.StartsWith("http://127.0.0.1:", proxy);
            Url = proxy.TrimEnd('/') + "/";
            _listener.Prefixes.Add("http://*:" + new Uri(proxy).Port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Reset(int status, string body)
        {
            lock (Requests) Requests.Clear();
            Status = status;
            Body = body;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                using (var reader = new StreamReader(context.Request.InputStream))
                    lock (Requests) Requests.Add((context.Request.RawUrl, reader.ReadToEnd(), context.Request.UserAgent));
                context.Response.StatusCode = Status;
                var bytes = Encoding.UTF8.GetBytes(Status == 200 ? Body : string.Empty);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    [CollectionDefinition("LocalServer")]
    public class LocalServerCollection : ICollectionFixture<LocalServer>
    {
    }
}
