/*
 * Downloads a content unit from the repository service into a local zip archive in fixed-size
 * chunks, then unpacks it. The constructor fixes the adapter, customer, package and unit that
 * every chunk request carries, and DownloadUnitPart turns an offset and size into one such
 * request. Download requests chunks one after another and appends each to the archive until the
 * service returns an empty chunk, reporting progress through the optional ProgressView.
 * UnPackFiles must be called after Download with the same path and unit, because both get the
 * archive name from GetArchiveFileName; it deletes the archive after extracting it.
 */
using System;

using evberia.ClientManager.ContentRepository.Adapters;
using evberia.ClientManager.ContentRepository;
using evberia.ClientManager.ContentRepository.FileServiceNet;
using System.IO;

namespace evberia.ClientManager.UploadMonitor
{
    public class DownloadUnit
    {
        #region private fields

        /// <summary>
        /// Адаптер уровня доступа к сервису репозитория
        /// </summary>
        private FileServiceSoapAdapter _Adapter;
        /// <summary>
        /// Дескриптор скачиваемого контетного юнита
        /// </summary>
        private ContentUnit _Unit;
        /// <summary>
        /// идентификатор заказчика
        /// </summary>
        private int _CustomerID;
        /// <summary>
        /// Название пакета
        /// </summary>
        private String _PackageName;

        #region  View

        /// <summary>
        /// Receiver of progress updates, set through ProgressView; it may stay null, and then no
        /// progress is reported.
        /// </summary>
        private IProcessView _Ctrl;

        #endregion

        #endregion

        #region constructors
        /// <summary>
        /// Конструктор, иничиализирует класс, 
        /// сохраняет в локальных полях переданные экземпляры класов
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="customerID"></param>
        /// <param name="packageName"></param>
        /// <param name="unit"></param>
        public DownloadUnit(FileServiceSoapAdapter adapter, Int32 customerID, String packageName, ContentUnit unit)
        {
            _Adapter = adapter;
            _Unit = unit;
            _CustomerID = customerID;
            _PackageName = packageName;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Врачает порцию контентного юнита
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public DownloadUnitResult DownloadUnitPart(long offset, int size)
        {
            // Builds one request from the constructor's customer, package and unit plus the
            // caller's offset and size; the adapter's result is returned unchecked, so the caller
            // must handle a null or failed result.
            DownloadUnitQuery _Query = new DownloadUnitQuery();
            _Query.CustomerID = _CustomerID;
            _Query.PackageName = _PackageName;
            _Query.UnitName = _Unit.Name;
            _Query.UnitVertion = _Unit.Version;
            _Query.Offset = offset;
            _Query.Size = size;
            
            return  _Adapter.DownloadUnit(_Query);
        }

        /// <summary>
        /// Вркачивает контентный юнит, автоматически обрабатывая механизм докачки,
        /// если произойдет разрыв соеденения
        /// </summary>
        /// <param name="path"></param>
        /// <param name="contentUnit"></param>
        public void Download(string path, ContentUnit contentUnit)
        {
            // The archive name comes from the contentUnit argument, while the chunks are requested
            // for the unit given to the constructor.
            string FileName = GetArchiveFileName(path, contentUnit);
            // FileMode.Create overwrites any earlier archive with the same name, so each call
            // writes the file from byte zero.
            using (System.IO.FileStream fs = System.IO.File.Open(FileName, System.IO.FileMode.Create))
            {
                // Each request asks for 64 KiB; the server's reply decides how many bytes actually
                // arrive.
                int packageSize = 64 * 1024;
                long Position = 0;
                long offset = 0;

                MonitorUpload.threadControl.CheckState();

                DownloadUnitResult results = DownloadUnitPart(offset, packageSize);
                if (results != null)
                {
                    if (!results.Result)
                        throw new Exception(results.Message);
                }
                else
                {
                    throw new Exception("Undefined result return ed from server");
                }

                // The bar maximum is the unit length in whole 64 KiB chunks, by integer division:
                // a 200000-byte unit gives 3.
                ShowProgress((int)(results.UnitLength / packageSize), Position, "");

                while (true)
                {
                    MonitorUpload.threadControl.CheckState();
                    Position = Position + 1;
                    ShowProgress((int)(results.UnitLength / packageSize), Position, null);
                    // The loop ends only when the server returns a chunk with zero or negative
                    // size, which marks the end of the unit.
                    if (results.Size <= 0)
                        break;
                    fs.Write(results.Buffer, 0, results.Size);
                    // The offset advances by the bytes actually received, not by packageSize, so
                    // after a short chunk the next request starts at the exact next byte.
                    offset = offset + results.Size;
                    results = DownloadUnitPart(offset, packageSize);
                    if (results != null)
                    {
                        if (!results.Result)
                            throw new Exception(results.Message);
                    }
                    else
                    {
                        throw new Exception("Undefined result return ed from server");
                    }
                }
                fs.Close();
            }
        }

        /// <summary>
        /// Формирует имя архива контентного юнита внутри указанной папки
        /// </summary>
        /// <param name="path"></param>
        /// <param name="contentUnit"></param>
        /// <returns></returns>
        private static string GetArchiveFileName(string path, ContentUnit contentUnit)
        {
            // The name has the form Name.zip,Version inside path; for example, unit maps with
            // version 3 gives maps.zip,3.
            string fileName = System.IO.Path.Combine(path, String.Format("{0}.zip,{1}", contentUnit.Name, contentUnit.Version));
            // An empty path means the current directory.
            string baseDir = Path.GetFullPath(String.IsNullOrEmpty(path) ? "." : path);
            // The trailing separator stops the prefix test below from accepting a sibling folder,
            // for example base C:\data matching C:\data2\x.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string fullName = Path.GetFullPath(fileName);
            // Rejects names whose full path lands outside the target folder, such as names with ..
            // segments or rooted names that Path.Combine returns unchanged; the method returns the
            // combined, possibly relative, name rather than the full one.
            if (!fullName.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new Exception("Invalid content unit name or version");
            return fileName;
        }



        #endregion

        #region Public methods


        public IProcessView ProgressView
        {
            get { return _Ctrl; }
            set { _Ctrl = value; }
        }

        /// <summary>
        /// Показывает прогресс выполнения
        /// </summary>
        /// <param name="max"></param>
        /// <param name="newValue"></param>
        /// <param name="message"></param>
        private void ShowProgress(int max, double newValue, string message)
        {
            if (_Ctrl != null)
            {
                _Ctrl.UpdateProgressBar(max, newValue, message);
            }
        }

        /// <summary>
        /// Метод раскрывает файлы в указанную папку
        /// </summary>
        /// <param name="path"></param>
        /// <param name="contentUnit"></param>
        public void UnPackFiles(string path, ContentUnit contentUnit)
        {
            // Recomputes the name that Download wrote, so the same path and contentUnit must be
            // passed to find the archive.
            string FileName = GetArchiveFileName(path, contentUnit);
            evberia.ClientManager.ContentRepository.Utils.Packer.Packer.UnpackFiles(FileName, path);
            // The archive is removed only after unpacking returns; if unpacking throws, the file
            // stays on disk.
            System.IO.File.Delete(FileName);
        }

        #endregion

    }
}
