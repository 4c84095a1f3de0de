using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ComponentAce.Compression.ZipForge;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.FileServiceNet;
using evberia.ClientManager.UploadMonitor;
using Xunit;

namespace Tests
{
    // UploadMonitor's controls as the admin page uses them, against the running server: each call runs on the page's
    // own STA thread, and the test plays the user on the window the call opens (found among the open forms,
    // driven by Invoke). ViewManager gets a Composer object, so its progress window is modal.
    [Collection("Server")]
    public class UploadMonitorTests : IDisposable
    {
        static int lastCustomer = Environment.TickCount & 0xFFFFF;
        readonly int customer = ++lastCustomer * 10 + 9;
        readonly string dir = Path.Combine(Path.GetTempPath(), "um-" + Guid.NewGuid());
        readonly BlockingCollection<Action> page = new BlockingCollection<Action>();
        readonly ServerFixture server;

        public UploadMonitorTests(ServerFixture server)
        {
            this.server = server;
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

        // a unit folder under dir: index.html with text, img/Photo.jpg with size random bytes
        string Unit(string text, int size)
        {
            string unit = Path.Combine(dir, "site");
            Directory.CreateDirectory(Path.Combine(unit, "img"));
            File.WriteAllText(Path.Combine(unit, "index.html"), text);
            byte[] photo = new byte[size];
            new Random(size).NextBytes(photo);
            File.WriteAllBytes(Path.Combine(unit, "img", "Photo.jpg"), photo);
            return unit;
        }

        string Repository(params string[] path) { return Path.Combine(new[] { server.RepositoryRoot, customer.ToString() }.Concat(path).ToArray()); }

        void Upload(int version, string folder) { Run(() => new ViewManager { ExternalComposerObj = new object() }.RunUpload(ServerFixture.Host, server.Port, "shop", customer, version, "site", folder), null); }

        // a transfer whose window stays open: cancels it first if asked, waits for its end, returns the window's status and closes it
        string Ended(Action<ViewManager> transfer, bool cancel)
        {
            string status = null;
            Run(() => transfer(new ViewManager { ExternalComposerObj = new object() }), f =>
            {
                if (cancel)
                    Click(f, "Cancel");
                for (int i = 0; i < 600 && On(f, () => f.Controls["_Cancel"].Text) != "Close"; i++)
                    Thread.Sleep(50);
                status = On(f, () => f.Controls["_Status"].Text);
                Click(f, "Close");
            });
            return status;
        }

        static string[] Entries(string zip)
        {
            using (ZipForge archive = new ZipForge { FileName = zip })
            {
                archive.OpenArchive(FileMode.Open);
                return new UnitFiles(archive).Cast<UnitFileEntry>().Select(e => e.EntryName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            }
        }

        // what the page does next: publishes the upload (Temp/<guid>/shop/site.*) as the next version of package shop
        void Publish(string upload)
        {
            FileService service = new FileService { Url = server.Url + "FileServiceNet/FileService.asmx" };
            PublishPackageAsyncQuery query = new PublishPackageAsyncQuery { Guid = new Guid(Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(upload)))) };
            ContentPackage package = new ContentPackage { CustomerID = customer, Name = "shop", KeyUnit = "site" };
            package.Add(new ContentUnit { Name = "site", ContentType = ContentType.WEB });
            query.PackageXML = package.SaveToXml();
            Assert.True(service.PublishPackageAsync(query).Result);
            CheckPublishingStateResult state;
            for (int i = 0; (state = service.CheckPublishingState(new CheckPublishingStateQuery { Guid = query.Guid })).State == PublishingState.Processing && i < 300; i++)
                Thread.Sleep(100);
            Assert.Equal(PublishingState.Done + " ", state.State + " " + state.Text);
        }

        [Fact]
        public void UploadsTheFolderWholeThenItsDifference()
        {
            string unit = Unit("hello", 150000);
            Upload(1, unit);
            string upload = Directory.GetFiles(Repository("Temp"), "site.*", SearchOption.AllDirectories).Single();
            Assert.Equal(new[] { @"\img\photo.jpg", @"\index.html" }, Entries(upload));
            byte[] sent = File.ReadAllBytes(upload);
            Publish(upload);
            Assert.Equal(sent, File.ReadAllBytes(Repository("shop", "site.zip,1")));

            // the next version, against the files of the server's: the new and changed files (capitals in their names) and the list of changes
            File.WriteAllText(Path.Combine(unit, "NewPage.html"), "new");
            File.WriteAllText(Path.Combine(unit, "img", "Photo.jpg"), "changed");
            Upload(2, unit);
            upload = Directory.GetFiles(Repository("Temp"), "site.*", SearchOption.AllDirectories).Single();
            Assert.Equal(@"site.diff \img\photo.jpg \newpage.html \unitdifference.xml", Path.GetFileName(upload) + " " + string.Join(" ", Entries(upload)));
            Publish(upload);
            Assert.Equal(new[] { @"\img\photo.jpg", @"\index.html", @"\newpage.html" }, Entries(Repository("shop", "site.zip,2")));
        }

        [Fact]
        public void DownloadUnpacksTheUnitIntoTheFolder()
        {
            string unit = Unit("hello", 150000), into = Path.Combine(dir, "into");
            Directory.CreateDirectory(Repository("shop"));
            using (ZipForge archive = new ZipForge { FileName = Repository("shop", "site.zip,3") })   // a published version
            {
                archive.OpenArchive(FileMode.Create);
                archive.BaseDir = unit;
                archive.AddFiles("*.*");
            }
            Directory.CreateDirectory(into);
            Run(() => new ViewManager { ExternalComposerObj = new object() }.RunDownload(ServerFixture.Host, server.Port, "shop", customer, 3, "site", into), null);
            Assert.Equal(new[] { "img/Photo.jpg", "index.html" },
                Directory.GetFiles(into, "*", SearchOption.AllDirectories).Select(f => f.Substring(into.Length + 1)).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal(File.ReadAllBytes(Path.Combine(unit, "img", "Photo.jpg")), File.ReadAllBytes(Path.Combine(into, "img", "Photo.jpg")));
        }

        [Fact]
        public void CancelEndsTheTransferAndTheWindowSaysSo()
        {
            string unit = Unit("big", 4000000);
            Assert.Equal("Cancelled", Ended(vm => vm.RunUpload(ServerFixture.Host, server.Port, "shop", customer, 1, "site", unit), true));
        }

        [Fact]
        public void ServersRefusalOfAChunkIsShown()
        {
            Directory.CreateDirectory(Repository());
            File.WriteAllText(Repository("Temp"), "a file where the server keeps its uploads");
            string unit = Unit("hello", 10);
            Assert.Equal("Error: The file '" + Repository("Temp") + "' already exists.",
                Ended(vm => vm.RunUpload(ServerFixture.Host, server.Port, "shop", customer, 1, "site", unit), false));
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

            // the folder tree opens on the desktop's folders (a deeper one needs Expand, which can hang Mono's X11 driver)
            Run(select.SelectFolderDlg, f =>
            {
                On(f, () =>
                {
                    TreeView tree = f.Controls.OfType<TreeView>().Single();
                    return tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Personal");
                });
                Click(f, "OK");
            });
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), select.GetFilePath());

            DateTime when = new DateTime(2027, 3, 14, 15, 9, 26);
            Run(time.SelectDateTimeDlg, f => { On(f, () => f.Controls.OfType<DateTimePicker>().Single().Value = when); Click(f, "OK"); });
            Assert.Equal(when, time.GetDateTime());
        }
    }
}
