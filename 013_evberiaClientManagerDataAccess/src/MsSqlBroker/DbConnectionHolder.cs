using System.Data;
using System.Data.SqlClient;

namespace evberia.ClientManager.DataAccess.MsSqlBroker
{
  public static class DbConnectionHolder
  {
    public static IDbConnection GetDbConnection()
    {
      return new SqlConnection(DbRequests.ConnectionString);
    }
  }
}
