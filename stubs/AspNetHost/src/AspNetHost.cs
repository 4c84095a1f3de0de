// Stands in for IIS: serves one site folder (.asmx files, a shared bin/ at its root) on
// http://127.0.0.1:PORT/ with Mono's System.Web, hosted in-process (Debian's xsp4 crashes under Mono 6.8).
// Usage: AspNetHost.exe <siteFolder> <port>; prints "listening on http://127.0.0.1:PORT/" when ready
// and runs until the process is stopped (Ctrl-C, SIGTERM, kill).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace AspNetHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: AspNetHost.exe <siteFolder> <port>");
                return 2;
            }
            string site = Path.GetFullPath(args[0]);
            string prefix = "http://127.0.0.1:" + int.Parse(args[1]) + "/";

            // the site's domain loads its assemblies from bin/ only: this host must be there too
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            string self = typeof(Program).Assembly.Location;
            string copy = Path.Combine(bin, Path.GetFileName(self));
            if (!File.Exists(copy) || !File.ReadAllBytes(copy).SequenceEqual(File.ReadAllBytes(self)))
                File.Copy(self, copy, true); // not over a copy that another host of the same site has loaded

            var host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
            host.Start(prefix);
            Console.WriteLine("listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }

    /// <summary>Lives in the site's domain: takes requests from an HttpListener and hands them to ASP.NET.</summary>
    public class Host : MarshalByRefObject
    {
        HttpListener listener;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Start(string prefix)
        {
            // ASP.NET unloads the site's domain when bin/, Web.config or App_Code change, and Mono 6.8 aborts the
            // process when a request runs meanwhile: the site is loaded once (as IIS's fcnMode="Disabled")
            typeof(HttpRuntime).Assembly.GetType("System.Web.HttpApplicationFactory")
                .GetField("app_shutdown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var thread = new Thread(Loop);
            thread.IsBackground = true;
            thread.Start();
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        static void Serve(HttpListenerContext context)
        {
            try
            {
                HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.Abort();
            }
        }
    }

    /// <summary>One request: verb, path, headers and body from the listener; status, headers and body back to it.</summary>
    class ListenerWorkerRequest : SimpleWorkerRequest
    {
        readonly HttpListenerContext context;
        readonly byte[] body;
        readonly string filePath, pathInfo;
        readonly MemoryStream output = new MemoryStream();

        public ListenerWorkerRequest(HttpListenerContext context)
            : base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), null)
        {
            this.context = context;
            var buffer = new MemoryStream();
            context.Request.InputStream.CopyTo(buffer);
            body = buffer.ToArray();
            // the file is the shortest leading part of the path that exists (/Sub/Svc.asmx/Op: /Sub/Svc.asmx and /Op)
            string path = context.Request.Url.AbsolutePath;
            filePath = path;
            pathInfo = "";
            for (int i = path.IndexOf('/', 1); i > 0; i = path.IndexOf('/', i + 1))
                if (File.Exists(MapPath(path.Substring(0, i))))
                {
                    filePath = path.Substring(0, i);
                    pathInfo = path.Substring(i);
                    break;
                }
        }

        public override string GetHttpVerbName() { return context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + context.Request.ProtocolVersion; }
        public override string GetRawUrl() { return context.Request.RawUrl; }
        public override string GetUriPath() { return context.Request.Url.AbsolutePath; }
        public override string GetFilePath() { return filePath; }
        public override string GetFilePathTranslated() { return MapPath(filePath); }
        public override string GetPathInfo() { return pathInfo; }
        public override string GetQueryString() { return context.Request.Url.Query.TrimStart('?'); }
        public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return context.Request.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }
        public override string GetServerName() { return context.Request.Url.Host; }

        public override string GetKnownRequestHeader(int index)
        {
            return context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            var list = new List<string[]>();
            foreach (string name in context.Request.Headers.AllKeys)
                if (GetKnownRequestHeaderIndex(name) < 0)
                    list.Add(new[] { name, context.Request.Headers[name] });
            return list.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            context.Response.StatusCode = statusCode;
            context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            // the listener sets length, chunking and connection itself
            switch (name.ToLowerInvariant())
            {
                case "content-length":
                case "transfer-encoding":
                case "connection":
                case "keep-alive":
                    return;
                case "content-type":
                    context.Response.ContentType = value;
                    return;
            }
            context.Response.AddHeader(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            output.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Position = offset;
                var data = new byte[length];
                output.Write(data, 0, file.Read(data, 0, data.Length));
            }
        }

        public override void FlushResponse(bool finalFlush) { }

        public override void EndOfRequest()
        {
            context.Response.ContentLength64 = output.Length;
            output.Position = 0;
            output.CopyTo(context.Response.OutputStream);
            context.Response.Close();
        }
    }
}
