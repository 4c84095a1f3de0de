using System;
using System.Collections;
using System.IO;
using System.Linq;
using ComponentAce.Compression.Archiver;
using ComponentAce.Compression.ZipForge;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.Queries;
using evberia.ClientManager.ContentRepository.Results;
using evberia.ClientManager.ContentRepository.Utils.Packer;
using Xunit;

namespace Tests
{
    // RepositoryController, the file back end of the FileService, on a temp repository root.
    public class ContentRepositoryTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "repo-" + Guid.NewGuid());
        readonly RepositoryController rc = new RepositoryController();

        public ContentRepositoryTests() { rc.RepositoryRoot = root; }

        public void Dispose() { if (Directory.Exists(root)) Directory.Delete(root, true); }

        string PackageDir { get { return Path.Combine(root, "7", "demo"); } }

        static ContentPackage Package(params string[] units)
        {
            ContentPackage p = new ContentPackage { CustomerID = 7, Name = "demo", KeyUnit = units[0] };
            foreach (string u in units)
                p.Add(new ContentUnit { Name = u, Version = 1, ContentType = ContentType.SBROWSER, Status = UnitStatus.SETUP });
            return p;
        }

        static void Zip(string dir, string file)
        {
            using (ZipForge z = new ZipForge())
            {
                z.FileName = file;
                z.OpenArchive(FileMode.Create);
                z.BaseDir = dir;
                z.AddFiles("*.*");
                z.CloseArchive();
            }
        }

        static string[] Tree(string dir)
        {
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f)
                .Select(f => f.Substring(dir.Length) + "=" + File.ReadAllText(f)).ToArray();
        }

        [Fact]
        public void PackageVersionHistoryAddUpdateRollbackUnitUpdateDelete()
        {
            ContentPackage v1 = Package("a", "b");
            Assert.Equal(1, rc.AddPackage(v1));
            Assert.False(rc.GetLastPackage(7, "demo").Uploaded);
            Assert.True(rc.UpdatePackage(v1).Uploaded);
            Assert.Equal(2, rc.AddPackage(Package("x")));
            rc.RollbackPackage(rc.GetLastPackage(7, "demo"));
            Assert.Equal(1, rc.GetLastPackage(7, "demo").Version);

            // a unit replaced by its next version; a unit new to the package
            File.WriteAllText(Path.Combine(PackageDir, "a.zip,1"), "a1");
            File.WriteAllText(Path.Combine(PackageDir, "c.zip,1"), "c1");
            rc.UpdatePackageUnit(v1, new ContentUnit { Name = "a", Version = 1 });
            rc.UpdatePackageUnit(rc.GetLastPackage(7, "demo"), new ContentUnit { Name = "c", Version = 1 });
            ContentPackage last = rc.GetLastPackage(7, "demo");
            Assert.Equal(3, last.Version);
            Assert.Equal(2, last.Item("a").Version);
            Assert.Equal("a1", File.ReadAllText(Path.Combine(PackageDir, "a.zip,2")));
            Assert.Equal(2, last.Item("c").Version);
            Assert.Equal(1, last.Item("b").Version);
            Assert.Null(rc.GetPackage(7, "demo", 1).Item("c"));

            ContentPackage read = new ContentPackage();
            read.LoadFromXml(rc.GetPackage(new GetPackageQuery { CustomerID = 7, PackageName = "demo", PackageVersion = 0 }).PackageXML);
            Assert.Equal(3, read.Version);
            read.LoadFromXml(rc.GetPackage(new GetPackageQuery { CustomerID = 7, PackageName = "demo", PackageVersion = 1 }).PackageXML);
            Assert.Equal(1, read.Item("a").Version);

            rc.DeletePackage(v1);
            Assert.False(Directory.Exists(PackageDir));
            Assert.Null(rc.GetLastPackage(7, "demo"));
        }

        [Fact]
        public void ChunkedUploadsAppendToTheTempFolderOfTheirGuid()
        {
            Guid g = Guid.NewGuid();
            byte[] buf = { 1, 2, 3, 4, 5 };
            Assert.True(rc.UploadPackage(new UploadPackageQuery { CustomerID = 7, PackageName = "demo", Guid = g, Buffer = buf, Offset = 0, Size = 2 }).Result);
            rc.UploadPackage(new UploadPackageQuery { CustomerID = 7, PackageName = "demo", Guid = g, Buffer = buf, Offset = 2, Size = 3 });
            foreach (bool diff in new[] { false, true })
                for (int i = 0; i < 2; i++)
                    Assert.True(rc.UploadUnitEx(new UploadUnitQueryEx { CustomerID = 7, PackageName = "demo", UnitName = "u", Guid = g, Buffer = buf, Offset = i, Size = 1, IsDifference = diff }).Result);
            rc.UploadUnit(new UploadUnitQuery { CustomerID = 7, PackageName = "demo", UnitName = "u", Guid = g, Buffer = buf, Offset = 4, Size = 1 });

            string temp = Path.Combine(root, "7", "Temp", g.ToString(), "demo");
            Assert.Equal(buf, File.ReadAllBytes(Path.Combine(temp, "demo.zip")));
            Assert.Equal(new byte[] { 1, 2, 5 }, File.ReadAllBytes(Path.Combine(temp, "u.zip")));
            Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(Path.Combine(temp, "u.diff")));
        }

        [Fact]
        public void DownloadUnitServesChunksThenZeroAtTheEndAndMinusOnePastIt()
        {
            Directory.CreateDirectory(PackageDir);
            byte[] data = new byte[150000];
            new Random(1).NextBytes(data);
            File.WriteAllBytes(Path.Combine(PackageDir, "u.zip,3"), data);
            DownloadUnitQuery q = new DownloadUnitQuery { CustomerID = 7, PackageName = "demo", UnitName = "u", UnitVertion = 3, Size = 65536 };

            MemoryStream got = new MemoryStream();
            DownloadUnitResult r;
            while ((r = rc.DownloadUnit(q)).Size > 0)
            {
                Assert.Equal((long)data.Length, r.UnitLength);
                got.Write(r.Buffer, 0, r.Size);
                q.Offset += r.Size;
            }
            Assert.True(r.Result);
            Assert.Equal(0, r.Size);
            Assert.Equal(data, got.ToArray());
            q.Offset = data.Length + 1;
            Assert.Equal(-1, rc.DownloadUnit(q).Size);
            q.UnitVertion = 4;
            Assert.False(rc.DownloadUnit(q).Result);
        }

        [Fact]
        public void UnitFilesDifferenceAndMergeGiveTheNewVersion()
        {
            string src = Path.Combine(root, "src");
            Directory.CreateDirectory(Path.Combine(src, "sub", "deep"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "one");
            File.WriteAllText(Path.Combine(src, "gone.txt"), "gone");
            File.WriteAllText(Path.Combine(src, "sub", "old.txt"), "old");
            File.WriteAllText(Path.Combine(src, "sub", "deep", "keep.txt"), "keep");
            Directory.CreateDirectory(PackageDir);
            Zip(src, Path.Combine(PackageDir, "u.zip,1"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "changed");
            File.WriteAllText(Path.Combine(src, "new.txt"), "new");
            File.Delete(Path.Combine(src, "gone.txt"));
            File.Delete(Path.Combine(src, "sub", "old.txt"));
            Zip(src, Path.Combine(PackageDir, "u.zip,3"));

            // the file list of the highest version up to the one asked for
            UnitFileResult files = rc.GetUnitFiles(new UnitFileQuery { CustomerID = 7, PackageName = "demo", UnitName = "u", UnitVersion = 2 });
            Assert.Equal(1, files.UnitVersion);
            UnitFiles list = new UnitFiles();
            list.LoadFromXml(files.UnitFilesXML);
            Assert.Equal(4, list.Count);
            Assert.Equal(3, list.GetAt(@"\sub\old.txt").FileSize);

            DownloadUnitQueryEx q = new DownloadUnitQueryEx { CustomerID = 7, PackageName = "demo", UnitName = "u", UnitVertion = 1, VersionDifference = 3, Size = 1 << 20 };
            DownloadUnitResult r = rc.DownloadUnitDifference(q);
            Assert.True(r.Result, r.Message);
            Assert.True(File.Exists(Path.Combine(PackageDir, "u.diff,1-3")));
            string diffZip = Path.Combine(root, "u.diff"), diffDir = Path.Combine(root, "diff"), unitDir = Path.Combine(root, "unit");
            File.WriteAllBytes(diffZip, r.Buffer.Take(r.Size).ToArray());
            Packer.UnpackFiles(diffZip, diffDir);
            UnitDifference diff = new UnitDifference();
            diff.Load(diffDir);
            Assert.Equal(3, diff.UnitVersion);
            Assert.Equal(UnitDifferenceEntry.Operation.Replace, diff.GetAt(@"\a.txt").FileOperation);
            Assert.Equal(UnitDifferenceEntry.Operation.Insert, diff.GetAt(@"\new.txt").FileOperation);
            Assert.Equal(UnitDifferenceEntry.Operation.Delete, diff.GetAt(@"\sub\old.txt").FileOperation);
            Assert.Equal(4, diff.Count);
            Assert.False(File.Exists(Path.Combine(diffDir, "sub", "deep", "keep.txt")));

            Packer.UnpackFiles(Path.Combine(PackageDir, "u.zip,1"), unitDir);
            rc.MergeDifference(diff, diffDir, unitDir);
            Assert.Equal(Tree(src), Tree(unitDir));

            // no such old version: no buffer, so the terminal downloads the whole unit
            q.UnitVertion = 2;
            Assert.Null(rc.DownloadUnitDifference(q).Buffer);
        }

        [Fact]
        public void PublishPackageAsyncWritesTheQueryAndCheckPublishingStateReadsEachStateFile()
        {
            Guid g = Guid.NewGuid();
            Assert.True(rc.PublishPackageAsync(new PublishPackageAsyncQuery { Guid = g, PackageXML = Package("a").SaveToXml() }).Result);
            string dir = Path.Combine(root, "publishing"), file = Path.Combine(dir, g + "_query.xml");
            ContentPackage queued = new ContentPackage();
            queued.LoadFromXml(File.ReadAllText(file));
            Assert.Equal("a", queued.KeyUnit);
            CheckPublishingStateQuery q = new CheckPublishingStateQuery { Guid = g };
            Assert.Equal(CheckPublishingStateResult.PublishingState.Processing, rc.CheckPublishingState(q).State);

            File.Move(file, Path.Combine(dir, g + "_processing.xml"));
            Assert.Equal(CheckPublishingStateResult.PublishingState.Processing, rc.CheckPublishingState(q).State);
            File.Move(Path.Combine(dir, g + "_processing.xml"), Path.Combine(dir, g + "_done.xml"));
            Assert.Equal(CheckPublishingStateResult.PublishingState.Done, rc.CheckPublishingState(q).State);
            Assert.Equal(CheckPublishingStateResult.PublishingState.Unknown, rc.CheckPublishingState(q).State);
            File.WriteAllText(Path.Combine(dir, g + "_error.txt"), "unit missing");
            CheckPublishingStateResult error = rc.CheckPublishingState(q);
            Assert.Equal(CheckPublishingStateResult.PublishingState.Error, error.State);
            Assert.Equal("unit missing", error.Text);

            Assert.False(rc.PublishPackageAsync(new PublishPackageAsyncQuery { Guid = g, PackageXML = "<broken" }).Result);
            Assert.False(rc.PublishPackage(new PublishPackageQuery()).Result);
        }

        [Fact]
        public void XmlModelsRoundTrip()
        {
            ContentPackage p = Package("a", "b");
            p.Description = "d";
            p.Uploaded = true;
            p.Item("b").KeyFile = "index.html";
            p.Item("b").ClientPath = @"c:\content\b";
            ContentPackage p2 = new ContentPackage();
            p2.LoadFromXml(p.SaveToXml());
            Assert.Equal(p.SaveToXml(), p2.SaveToXml());
            Assert.Equal(new[] { "a", "b" }, p2.Cast<ContentUnit>().Select(u => u.Name));
            Assert.Null(p2.Item("c"));

            PackageScenario s = new PackageScenario(root) { Name = "demo", CustomerID = 7, Version = 2, KeyUnit = "a", Status = "Playing" };
            s.Add(new ScenarioUnit { UnitName = "a", ContentType = ContentType.WEB, InstalledAt = new DateTime(2024, 5, 6, 7, 8, 9) });
            PackageScenario s2 = new PackageScenario(root);
            s2.LoadFromXml(s.SaveToXml());
            Assert.Equal("Playing", s2.Status);
            Assert.Equal(s.SaveToXml(), s2.SaveToXml());

            UnitFiles f = new UnitFiles { ArchiveName = "u.zip,1" };
            f.Add(new UnitFileEntry(new ArchiveItem { FullName = @"\Sub\Big.bin", UncompressedSize = 5000000000L, LastWriteTime = new DateTime(2024, 1, 2, 3, 4, 6) }));
            UnitFiles f2 = new UnitFiles();
            f2.LoadFromXml(f.SaveToXml());
            Assert.Equal(5000000000L, f2.GetAt(@"\sub\big.bin").FileSize);
            Assert.Equal(f.SaveToXml(), f2.SaveToXml());

            UnitDifference d = new UnitDifference("u", 3);
            d.Add(new UnitDifferenceEntry(@"\A.txt", UnitDifferenceEntry.Operation.Delete));
            UnitDifference d2 = new UnitDifference();
            d2.LoadFromXml(d.SaveToXml());
            Assert.Equal(UnitDifferenceEntry.Operation.Delete, d2.GetAt(@"\a.txt").FileOperation);
            Assert.Equal(d.SaveToXml(), d2.SaveToXml());
        }
    }
}
