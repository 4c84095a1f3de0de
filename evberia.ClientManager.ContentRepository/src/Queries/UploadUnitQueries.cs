using System;

namespace evberia.ClientManager.ContentRepository.Queries
{
  /// <summary>
  /// Offset is int here, unlike the long Offset in DownloadUnitQuery, so upload positions cannot
  /// exceed int.MaxValue.
  /// </summary>
  public class UploadUnitQuery
  {
    public int CustomerID;
    public string PackageName;
    /// <summary>
    /// Название тома
    /// </summary>
    public string UnitName;
    public Guid Guid;
    /// <summary>
    /// Передаваемые данные
    /// </summary>
    public byte[] Buffer = null;
    /// <summary>
    /// Номер первого байта в пакете в последовательности
    /// </summary>
    public int Offset;
    /// <summary>
    /// Размер передаваемых данных
    /// </summary>
    public int Size;
  }
  public class UploadUnitQueryEx : UploadUnitQuery
  {
    public bool IsDifference = false;
  }
}
