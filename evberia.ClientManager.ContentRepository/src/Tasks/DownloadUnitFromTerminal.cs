/*
 * Pulls one content unit of a package from the file service in fixed-size chunks, writes it to a
 * local zip file and later extracts that file. Download calls DownloadUnitPart again and again
 * with a growing offset. Each call sends the stored customer, package, unit and terminal identity
 * through the SOAP adapter, and Download raises UnitPartDownloaded after every chunk so callers
 * can track progress. UnPackFiles has to run after Download with the same path and unit, because
 * both build the same archive name.
 */
using evberia.ClientManager.ContentRepository.Adapters;
using System;
using System.IO;

namespace evberia.ClientManager.ContentRepository.Tasks
{
   public class UnitPartDownloadedEventArgs: EventArgs
   {
      /// <summary>
      /// Byte count of the chunk just written, not the running total.
      /// </summary>
      public int Size;

      public UnitPartDownloadedEventArgs(int size)
      {
         this.Size = size;
      }
   }

   public class DownloadUnitFromTerminal
   {
      public delegate void UnitPartDownloadedEventHandler(object sender, UnitPartDownloadedEventArgs args);
      private FileServiceSoapAdapter _Adapter;
      private ContentUnit _Unit;
      private int _CustomerID;
      private string _PackageName;
      private int    _PackageVersion;
      private string _TerminalID;

      public event UnitPartDownloadedEventHandler UnitPartDownloaded;

      public DownloadUnitFromTerminal(FileServiceSoapAdapter adapter, int customerID, string packageName, int packageVersion, ContentUnit unit,
         string terminalID)
      {
         _Adapter = adapter;
         _Unit = unit;
         _CustomerID = customerID;
         _PackageName = packageName;
         _PackageVersion = packageVersion;
         _TerminalID = terminalID;
      }
      /// <summary>
      /// Builds a query for the window that starts at offset and holds at most size bytes. The unit
      /// name and version come from the unit given to the constructor, not from the one passed to
      /// Download.
      /// </summary>
      public FileServiceNet.DownloadUnitResult DownloadUnitPart(int offset, int size)
      {
         var r = new FileServiceNet.DownloadUnitQuery();
         r.CustomerID = this._CustomerID;
         r.PackageName = this._PackageName;
         r.UnitName = this._Unit.Name;
         r.UnitVertion = this._Unit.Version;
         r.PackageVersion = this._PackageVersion;
         r.TerminalID = this._TerminalID;
         r.Offset = offset;
         r.Size = size;
         return _Adapter.DownloadUnit(r);
      }

      public void Download(string path, ContentUnit contentUnit)
      {
         // The archive name is the unit name, then ".zip,", then the version, so unit "a" version
         // 3 gives "a.zip,3". UnPackFiles builds the same name to find this file.
         string fileName = Path.Combine(path, string.Format(@"{0}.zip,{1}", contentUnit.Name, contentUnit.Version));
         using (var fs = File.Open(fileName, FileMode.Create))
         {
            // Each request asks for 64 KiB.
            int size = 65536;
            int offset = 0;
            var downloadInformation = DownloadUnitPart(offset, size);
            // A failed result aborts with the service's message, and the file already created at
            // fileName is not deleted.
            if (!downloadInformation.Result) throw new Exception(downloadInformation.Message);
            // The loop stops only when the service returns an empty chunk, not on a short one. For
            // example, if a 100000-byte unit comes back as 65536 and then 34464 bytes, a third
            // request at offset 100000 must return Size 0 to end the loop.
            while (downloadInformation.Size > 0)
            {
                  fs.Write(downloadInformation.Buffer, 0, downloadInformation.Size);
               offset += downloadInformation.Size;
               this.UnitPartDownloaded?.Invoke(this, new UnitPartDownloadedEventArgs(downloadInformation.Size));
               downloadInformation = DownloadUnitPart(offset, size);
               if (!downloadInformation.Result) throw new Exception(downloadInformation.Message);
            }
            fs.Close();
         }
      }

      public void UnPackFiles(string path, ContentUnit contentUnit)
      {
         try
         {
            // Uses the same name format as Download so that it finds the zip written there. The
            // contents are extracted into a subfolder named after the unit.
            var    zipFile = Path.Combine(path, string.Format(@"{0}.zip,{1}", contentUnit.Name, contentUnit.Version));
            path  = Path.Combine(path, contentUnit.Name);

            Utils.Packer.Packer.UnpackFiles(zipFile, path);
         }
         catch (Exception ex)
         {
            throw ex;
         }
      }
   }
}
