using System;
using System.Data;
using Npgsql;

namespace evberia.ClientManager.DataAccess.MsSqlBroker
{
  public static class DbConnectionHolder
  {
    static DbConnectionHolder()
    {
      // CommandType.StoredProcedure calls the schema's functions (db/schema.sql)
      AppContext.SetSwitch("Npgsql.EnableStoredProcedureCompatMode", true);
    }

    public static IDbConnection GetDbConnection()
    {
      return new NpgsqlConnection(DbRequests.ConnectionString);
    }
  }
}
