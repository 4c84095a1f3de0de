using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.FileServiceNet;
using evberia.ClientManager.UploadMonitor;

namespace Examples
{
    static partial class Program
    {
        // what the admin page does with the upload monitor on the local server: uploads a folder as the next
        // version of unit <folder name> of package "demo" (customer 1) in the progress window, publishes the
        // upload (the page's server side finds it in the repository's Temp store), then downloads the published
        // version into another folder; "upload pick" opens the file, folder and date/time pickers instead
        static int Upload(string[] args)
        {
            if (args[0] == "pick")
            {
                SelectFile select = new SelectFile();
                select.SelectCFileWithoutExtensionDlg();
                Console.WriteLine("composer project: " + select.GetFilePath() + " (" + select.GetFileName() + ")");
                select.SelectFolderDlg();
                Console.WriteLine("folder: " + select.GetFilePath());
                var time = new evberia.ClientManager.UploadMonitor.TimePicker();
                time.SelectDateTimeDlg();
                Console.WriteLine("date and time: " + time.GetDateTime().ToString("yyyy-MM-dd HH:mm:ss"));
                return 0;
            }
            int port = int.Parse(args[0]);
            string folder = Path.GetFullPath(args[1]), into = Path.GetFullPath(args[2]), repository = args[3];
            string unit = Path.GetFileName(folder);
            FileService service = new FileService { Url = "http://127.0.0.1:" + port + "/FileServiceNet/FileService.asmx" };
            ViewManager viewManager = new ViewManager();

            int version = UnitVersion(service, unit) + 1;
            Console.WriteLine("uploading " + folder + " as " + unit + " version " + version);
            viewManager.RunUpload("127.0.0.1", port, "demo", 1, version, unit, folder);
            WhileWindowsOpen();
            string temp = Path.Combine(Path.Combine(repository, "1"), "Temp");
            string upload = Directory.Exists(temp) ? Directory.GetFiles(temp, unit + ".*", SearchOption.AllDirectories)
                .OrderBy(File.GetLastWriteTime).LastOrDefault() : null;
            if (upload == null)
            {
                Console.WriteLine("nothing was uploaded");
                return 1;
            }
            Console.WriteLine("uploaded " + upload.Substring(repository.Length) + ", " + new FileInfo(upload).Length + " bytes");

            Guid guid = new Guid(Path.GetFileName(Path.GetDirectoryName(Path.GetDirectoryName(upload))));
            ContentPackage package = new ContentPackage { CustomerID = 1, Name = "demo", KeyUnit = unit };
            package.Add(new ContentUnit { Name = unit, ContentType = ContentType.WEB });
            service.PublishPackageAsync(new PublishPackageAsyncQuery { PackageXML = package.SaveToXml(), Guid = guid });
            CheckPublishingStateResult state;
            do
            {
                Thread.Sleep(200);
                state = service.CheckPublishingState(new CheckPublishingStateQuery { Guid = guid });
            } while (state.State == PublishingState.Processing);
            Console.WriteLine("published: " + state.State + " " + state.Text);
            if (state.State != PublishingState.Done)
                return 1;

            version = UnitVersion(service, unit);
            Directory.CreateDirectory(into);
            viewManager.RunDownload("127.0.0.1", port, "demo", 1, version, unit, into);
            WhileWindowsOpen();
            foreach (string file in Directory.GetFiles(into, "*", SearchOption.AllDirectories))
                Console.WriteLine("downloaded " + file.Substring(into.Length) + ", " + new FileInfo(file).Length + " bytes");
            return 0;
        }

        // the version of the unit in the last published package (0: none)
        static int UnitVersion(FileService service, string unit)
        {
            GetPackageResult last = service.GetPackage(new GetPackageQuery { CustomerID = 1, PackageName = "demo" });
            ContentPackage package = new ContentPackage();
            if (last.PackageXML == null)
                return 0;
            package.LoadFromXml(last.PackageXML);
            return package.Item(unit) == null ? 0 : package.Item(unit).Version;
        }

        // the page's message loop: the progress window closes itself when its work succeeded
        static void WhileWindowsOpen()
        {
            while (Application.OpenForms.Count > 0)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
