/*
 * Builds a new, unopened Npgsql connection from DbRequests.ConnectionString on every call; callers
 * open and dispose it.
 */
using System;
using System.Data;
using Npgsql;

namespace evberia.ClientManager.DataAccess.MsSqlBroker
{
  public static class DbConnectionHolder
  {
    public static IDbConnection GetDbConnection()
    {
      return new NpgsqlConnection(DbRequests.ConnectionString);
    }
  }
}
