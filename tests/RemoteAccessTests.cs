using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using evberia.ClientManager.RemoteAccess;
using Xunit;

namespace Tests
{
    public class RemoteAccessTests
    {
        // shows the dialog as RemoteAccess does (built and shown modal on a thread of its own), clicks
        // Close once the dialog's worker has ended, and returns the dialog's lines (joined by "\n": strings
        // compare ordinally, where collections of strings would compare them by culture, which skips NULs)
        static string ShowDialog(DlgOperation.DlgTypeEnum type, int port, string command, string password)
        {
            List<string> lines = new List<string>();
            Thread thread = new Thread(() =>
            {
                DlgOperation dlg = new DlgOperation(type, "T1", "127.0.0.1", port, command, password);
                dlg.ControlAdded += (s, e) => { if (e.Control is Label) lines.Add(e.Control.Text); };
                dlg.Load += (s, e) => // runs after the dialog's own Load handler has started the worker
                {
                    Thread worker = (Thread)typeof(DlgOperation).GetField("m_Thread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg);
                    Button close = dlg.Controls.OfType<Button>().Single();
                    new Thread(() => { worker.Join(); dlg.BeginInvoke((MethodInvoker)close.PerformClick); }) { IsBackground = true }.Start();
                };
                dlg.ShowDialog();
            });
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(10000), "the dialog was not closed; its lines: " + string.Join(" / ", lines));
            return string.Join("\n", lines);
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void SendCommandShowsTheTerminalsReply()
        {
            TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            new Thread(() => TerminalCommandPeer.Peer.Serve(peer)) { IsBackground = true }.Start();
            try
            {
                string lines = ShowDialog(DlgOperation.DlgTypeEnum.SendCommand, ((IPEndPoint)peer.LocalEndpoint).Port, "restart", "");

                Assert.Equal("Connecting to the terminal T1...\nSending command restart to the terminal T1...\n" +
                    "Received state: OK restart\nDisconnecting...\nDisconnected", lines);
            }
            finally
            {
                peer.Stop();
            }
        }

        [Fact]
        public void StartVncRunsTheViewerAndReportsItsEnd()
        {
            // where VNC.cs looks from an output folder ending in "debug" (the root); the build puts the stand-in there
            string log = Path.Combine(Path.GetDirectoryName(typeof(VNC).Assembly.Location), "vncviewer.log");
            File.Delete(log);

            string lines = ShowDialog(DlgOperation.DlgTypeEnum.VNC, 5900, "", "secret pw");

            Assert.Equal("VNC client starting...\nVNC client has been closed", lines);
            Assert.Equal("-connect|127.0.0.1::5900|-password|secret pw|-nostatus\n", File.ReadAllText(log));
            File.Delete(log);
        }

        [Fact]
        public void EmptyPasswordAndEmptyCommandAreRefused()
        {
            Assert.Equal("Password can't be empty",
                ShowDialog(DlgOperation.DlgTypeEnum.VNC, 5900, "", ""));
            Assert.Equal("Command can't be empty",
                ShowDialog(DlgOperation.DlgTypeEnum.SendCommand, 5900, "", ""));
        }

        [Fact]
        public void ATerminalThatDoesNotAnswerIsReported()
        {
            Assert.Equal("Connecting to the terminal T1...\nConnection can't be established",
                ShowDialog(DlgOperation.DlgTypeEnum.SendCommand, FreePort(), "restart", ""));
        }
    }
}
