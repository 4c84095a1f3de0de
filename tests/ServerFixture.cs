using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The server side, once per test collection "Server" (put [Collection("Server")] on a test class and take
    /// ServerFixture in its constructor): a copy of the built site (site/: every .asmx service and bin/) served
    /// by AspNetHost on 127.0.0.1 and a free port, with an empty content repository in a temp folder and the
    /// publishing worker on it. The database is the one tests/run starts (EVBERIA_DB_CONNECTION, which the
    /// site inherits). Dispose stops both processes and removes the temp folder.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const string Host = "127.0.0.1";
        /// <summary>Port of the site on Host (below 32768).</summary>
        public int Port { get; private set; }
        /// <summary>http://127.0.0.1:PORT/</summary>
        public string Url { get { return "http://" + Host + ":" + Port + "/"; } }
        /// <summary>The site copy that is served (each service's .asmx and Web.config in its folder).</summary>
        public string SiteFolder { get; private set; }
        /// <summary>The content repository (FileServiceNet's ContentRepository setting, the worker's root).</summary>
        public string RepositoryRoot { get; private set; }

        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
        readonly string temp = Path.Combine(Path.GetTempPath(), "evberia-server-" + Guid.NewGuid().ToString("N"));
        Process host, worker;

        public ServerFixture()
        {
            SiteFolder = Path.Combine(temp, "site");
            RepositoryRoot = Path.Combine(temp, "repository");
            CopyFolder(Path.Combine(Root, "site"), SiteFolder);
            Directory.CreateDirectory(RepositoryRoot);
            SetAppSetting("FileServiceNet", "ContentRepository", RepositoryRoot);
            // a free port below the ephemeral range: a terminal profile keeps the server port in a short
            for (var random = new Random(); Port == 0; )
            {
                var listener = new TcpListener(IPAddress.Loopback, random.Next(20000, 32000));
                try
                {
                    listener.Start();
                    listener.Stop();
                    Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                }
                catch (SocketException)
                {
                }
            }
            try
            {
                worker = Start("stubs/PublishingWorker/bin/Debug/PublishingWorker.exe", "\"" + RepositoryRoot + "\"", "publishing from");
                host = Start("stubs/AspNetHost/bin/Debug/AspNetHost.exe", "\"" + SiteFolder + "\" " + Port, "listening on");
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        /// <summary>Sets one appSettings key in the Web.config of a service folder of the site copy.</summary>
        void SetAppSetting(string serviceFolder, string key, string value)
        {
            string file = Path.Combine(Path.Combine(SiteFolder, serviceFolder), "Web.config");
            var doc = new XmlDocument();
            doc.Load(file);
            ((XmlElement)doc.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']")).SetAttribute("value", value);
            doc.Save(file);
        }

        /// <summary>Starts a program of the repository under mono and waits until it prints its ready line.</summary>
        static Process Start(string program, string arguments, string ready)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, program) + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            var process = Process.Start(info);
            var started = new ManualResetEvent(false);
            process.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith(ready)) started.Set(); };
            process.BeginOutputReadLine();
            if (!started.WaitOne(60000) || process.HasExited)
            {
                if (!process.HasExited)
                    process.Kill();
                throw new Exception(program + " did not start");
            }
            return process;
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        public void Dispose()
        {
            foreach (Process p in new[] { host, worker })
                if (p != null && !p.HasExited)
                {
                    p.Kill();
                    p.WaitForExit();
                }
            if (Directory.Exists(temp))
                Directory.Delete(temp, true);
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
