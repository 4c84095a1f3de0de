using System;

namespace evberia.ClientManager.ContentRepository.Queries
{
  /// <summary>
  /// Query for one version of a package (PackageVersion &lt;= 0: the last one)
  /// </summary>
  public class GetPackageQuery
  {
    public int CustomerID;
    public string PackageName;
    public int PackageVersion;
  }
  public class PublishPackageQuery
  {
  }
  public class PublishPackageAsyncQuery
  {
    public string PackageXML;
    public Guid Guid;
  }
  public class CheckPublishingStateQuery
  {
    public Guid Guid;
  }
  /// <summary>
  /// One part of a package archive
  /// </summary>
  public class UploadPackageQuery
  {
    public int CustomerID;
    public string PackageName;
    public Guid Guid;
    public byte[] Buffer = null;
    public int Offset;
    public int Size;
  }
  /// <summary>
  /// Query for the file list of a unit version
  /// </summary>
  public class UnitFileQuery
  {
    public int CustomerID;
    public string PackageName;
    public string UnitName;
    public int UnitVersion;
  }
}
