// Stands in for the content server's publishing worker (not in the repository), built from
// RepositoryController's own calls. RepositoryController.PublishPackageAsync leaves
// <root>/publishing/{Guid}_query.xml (a ContentPackage) and CheckPublishingState reads the state files.
// The worker, under the lock MutexSecurityNuetral("publishing") as CheckPublishingState takes it,
// renames the query to {Guid}_processing.xml, then makes the next version of each unit that was
// uploaded for that Guid (<root>/<customer>/Temp/{Guid}/<package>/<unit>.zip moved to
// <root>/<customer>/<package>/<unit>.zip,<version>, or <unit>.diff merged into the previous version
// with MergeDifference), adds the package version (AddPackage, UpdatePackage) and writes
// {Guid}_done.xml (the package as added) or {Guid}_error.txt (the message).
// Usage: PublishingWorker.exe <repositoryRoot>; runs until the process is stopped.
using System;
using System.IO;
using System.Threading;
using evberia.ClientManager.ContentRepository;
using SecUtil;

namespace PublishingWorker
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: PublishingWorker.exe <repositoryRoot>");
                return 2;
            }
            RepositoryController controller = new RepositoryController();
            controller.RepositoryRoot = Path.GetFullPath(args[0]);
            string folder = Path.Combine(controller.RepositoryRoot, "publishing");
            Directory.CreateDirectory(folder);
            Console.WriteLine("publishing from " + folder);
            while (true)
            {
                foreach (string query in Directory.GetFiles(folder, "*_query.xml"))
                    if (File.GetLastWriteTimeUtc(query) < DateTime.UtcNow.AddMilliseconds(-100)) // written whole
                        Publish(controller, query);
                Thread.Sleep(200);
            }
        }

        static void Publish(RepositoryController controller, string queryFile)
        {
            string name = Path.GetFileName(queryFile);
            string guid = name.Substring(0, name.Length - "_query.xml".Length);
            string folder = Path.GetDirectoryName(queryFile);
            string processing = Path.Combine(folder, guid + "_processing.xml");
            if (!SetState(queryFile, processing, null))
                return;

            ContentPackage package = new ContentPackage();
            bool added = false;
            try
            {
                package.LoadFromXml(File.ReadAllText(processing));
                string customerFolder = Path.Combine(controller.RepositoryRoot, package.CustomerID.ToString());
                string upload = Path.Combine(Path.Combine(Path.Combine(customerFolder, "Temp"), guid), package.Name);
                string packageFolder = Path.Combine(customerFolder, package.Name);
                Directory.CreateDirectory(packageFolder);
                ContentPackage last = controller.GetLastPackage(package.CustomerID, package.Name);
                foreach (ContentUnit unit in package)
                {
                    ContentUnit previous = last == null ? null : last.Item(unit.Name);
                    string zip = Path.Combine(upload, unit.Name + ".zip");
                    string diff = Path.Combine(upload, unit.Name + ".diff");
                    if (!File.Exists(zip) && !File.Exists(diff))
                    {
                        if (previous == null)
                            throw new Exception(string.Format("Unit {0} was not uploaded", unit.Name));
                        unit.Version = previous.Version;
                        continue;
                    }
                    unit.Version = previous == null ? 1 : previous.Version + 1;
                    string dest = Path.Combine(packageFolder, string.Format("{0}.zip,{1}", unit.Name, unit.Version));
                    if (File.Exists(zip))
                    {
                        File.Copy(zip, dest, true);
                    }
                    else
                    {
                        if (previous == null)
                            throw new Exception(string.Format("Unit {0} has no version to apply its difference to", unit.Name));
                        Merge(controller, Path.Combine(packageFolder, string.Format("{0}.zip,{1}", unit.Name, previous.Version)), diff, dest);
                    }
                    unit.Uploaded = true;
                }
                controller.AddPackage(package);
                added = true;
                controller.UpdatePackage(package);
                package.Uploaded = true;
                if (Directory.Exists(Path.GetDirectoryName(upload)))
                    Directory.Delete(Path.GetDirectoryName(upload), true);
                SetState(processing, Path.Combine(folder, guid + "_done.xml"), package.SaveToXml());
            }
            catch (Exception exc)
            {
                if (added)
                    controller.RollbackPackage(package);
                SetState(processing, Path.Combine(folder, guid + "_error.txt"), exc.Message);
            }
        }

        /// <summary>Under the publishing lock: writes text (or moves from) to the new state file and removes the old one.</summary>
        static bool SetState(string from, string to, string text)
        {
            MutexSecurityNuetral mutex = new MutexSecurityNuetral("publishing");
            mutex.WaitOne();
            try
            {
                if (!File.Exists(from))
                    return false;
                if (text == null)
                {
                    File.Move(from, to);
                }
                else
                {
                    File.WriteAllText(to, text);
                    File.Delete(from);
                }
                return true;
            }
            finally
            {
                mutex.Done();
            }
        }

        /// <summary>Unpacks the previous version, applies the difference (UnitDifference.xml and its files) and packs the result as dest.</summary>
        static void Merge(RepositoryController controller, string previousZip, string diffZip, string dest)
        {
            string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string unitFolder = Path.Combine(temp, "unit");
            string diffFolder = Path.Combine(temp, "diff");
            try
            {
                evberia.ClientManager.ContentRepository.Utils.Packer.Packer.UnpackFiles(previousZip, unitFolder);
                evberia.ClientManager.ContentRepository.Utils.Packer.Packer.UnpackFiles(diffZip, diffFolder);
                UnitDifference difference = new UnitDifference();
                difference.Load(diffFolder);
                controller.MergeDifference(difference, diffFolder, unitFolder);
                evberia.ClientManager.ContentRepository.Utils.Packer.Packer.PackFiles(dest, unitFolder);
            }
            finally
            {
                if (Directory.Exists(temp))
                    Directory.Delete(temp, true);
            }
        }
    }
}
