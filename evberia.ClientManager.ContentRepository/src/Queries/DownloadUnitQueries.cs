namespace evberia.ClientManager.ContentRepository.Queries
{
  /// <summary>
  /// Query для получения одного тома
  /// </summary>
  public class DownloadUnitQuery
  {
    public int CustomerID;
    public string TerminalID;
    /// <summary>
    /// Имя пакета
    /// </summary>
    public string PackageName;
    /// <summary>
    /// Версия пакета
    /// </summary>
    public int PackageVersion;
    /// <summary>
    /// Название тома
    /// </summary>
    public string UnitName;
    public int UnitVertion;
    /// <summary>
    /// Смещение начала файла
    /// </summary>
    public long Offset = 0;
    /// <summary>
    /// Размер передаваемого фрагмента
    /// </summary>
    public int Size = 0;
  }
  /// <summary>
  /// Adds only VersionDifference to the base query; its default of 0 requests no extra BinDiff
  /// buffer unless the caller sets it.
  /// </summary>
  public class DownloadUnitQueryEx : DownloadUnitQuery
  {
    /// <summary>
    /// Размер дополнительного буфера для BinDiff
    /// </summary>
    public int VersionDifference = 0;
  }
}
