using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using evberia.ClientManager.UploadMonitor;
using Xunit;

namespace Tests
{
    // 011's controls as the admin page uses them: each call runs on the page's own STA thread, and the
    // test plays the user on the window the call opens (found among the open forms, driven by Invoke).
    public class UploadMonitorTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "um-" + Guid.NewGuid());
        readonly BlockingCollection<Action> page = new BlockingCollection<Action>();

        public UploadMonitorTests()
        {
            Directory.CreateDirectory(dir);
            Thread thread = new Thread(() => { foreach (Action call in page.GetConsumingEnumerable()) call(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public void Dispose()
        {
            page.CompleteAdding();
            Directory.Delete(dir, true);
        }

        // runs call on the page; user (on the test thread) answers the window it opens; waits for call to return
        void Run(Action call, Action<Form> user)
        {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            page.Add(() => { try { call(); } catch (Exception e) { error = e; } done.Set(); });
            if (user != null)
            {
                Form window = null;
                for (int i = 0; i < 200 && window == null; i++, Thread.Sleep(50))
                    window = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.Visible);
                Assert.NotNull(window);
                user(window);
            }
            Assert.True(done.WaitOne(30000), "the window stayed open");
            Assert.Null(error);
        }

        static T On<T>(Form f, Func<T> get) { return (T)f.Invoke(get); }
        static void Click(Form f, string text) { On(f, () => { f.Controls.OfType<Button>().First(b => b.Text == text).PerformClick(); return 0; }); }

        // Mono's file dialog: file type box, then file name box; goes to the file's folder, then opens the file
        static string Filter(Form f) { return On(f, () => f.Controls.OfType<ComboBox>().First().Text); }
        static void Open(Form f, string path)
        {
            foreach (string typed in new[] { Path.GetDirectoryName(path), path })
            {
                On(f, () => f.Controls.OfType<ComboBox>().ElementAt(1).Text = typed);
                Click(f, "Open");
            }
        }

        string Touch(string name)
        {
            File.WriteAllText(Path.Combine(dir, name), name);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void PicksFilesAFolderAndADateTime()
        {
            SelectFile select = null;
            evberia.ClientManager.UploadMonitor.TimePicker time = null;
            Run(() => { select = new SelectFile(); time = new evberia.ClientManager.UploadMonitor.TimePicker(); }, null);
            string sbc = Touch("Show.sbc"), project = Touch("Shop.fcproj"), data = Touch("data.bin");

            Run(select.SelectSBFileWithoutExtensionDlg, f => { Assert.Equal("evberia secure browser (*.sbc)", Filter(f)); Open(f, sbc); });
            Assert.Equal(sbc, select.GetFilePath());
            Assert.Equal("Show", select.GetFileName());
            Run(select.SelectCFileWithoutExtensionDlg, f => { Assert.Equal("All evberia composer projects", Filter(f)); Open(f, project); });
            Assert.Equal("Shop", select.GetFileName());
            // any file after a typed one: all files again, and the name keeps its extension
            Run(select.SelectFileDlg, f => { Assert.Equal("All files (*.*)", Filter(f)); Open(f, data); });
            Assert.Equal(data, select.GetFilePath());
            Assert.Equal("data.bin", select.GetFileName());

            Run(select.SelectFolderDlg, f =>
            {
                On(f, () =>
                {
                    TreeView tree = f.Controls.OfType<TreeView>().Single();
                    TreeNode node = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "My Computer");
                    node.Expand();
                    node = node.Nodes[0]; // the file system's root
                    foreach (string part in dir.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        node.Expand();
                        node = node.Nodes.Cast<TreeNode>().First(n => n.Text == part);
                    }
                    return tree.SelectedNode = node;
                });
                Click(f, "OK");
            });
            Assert.Equal(dir, select.GetFilePath());

            DateTime when = new DateTime(2027, 3, 14, 15, 9, 26);
            Run(time.SelectDateTimeDlg, f => { On(f, () => f.Controls.OfType<DateTimePicker>().Single().Value = when); Click(f, "OK"); });
            Assert.Equal(when, time.GetDateTime());
        }
    }
}
