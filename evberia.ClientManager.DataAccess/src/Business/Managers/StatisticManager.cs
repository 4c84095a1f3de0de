using System;
using System.Collections.Generic;
using System.Collections;
using evberia.ClientManager.DataAccess.MsSqlBroker;
using evberia.ClientManager.DataAccess.Business.Entities;

namespace evberia.ClientManager.DataAccess.Business.Managers
{
  /// <summary>
  /// Управление статистикой.
  /// </summary>
  public class StatisticManager
  {
    
    /// <summary>
    /// Начало скачивания юнита
    /// </summary>
    /// <param name="terminalID">Идентификатор терминала</param>
    /// <param name="packageName">Имя пакета</param>
    /// <param name="packageVersion">Версия пакета</param>
    /// <param name="unitName">Имя юнита</param>
    /// <returns>Код ошибки</returns>
    public int BeginDownloadUnit(string terminalID, string packageName, int packageVersion, string unitName)
    {
      // Unlike UploadScreenshot, exceptions from the database call are not caught here or in the
      // other methods of this class and reach the caller.
      return DbManager.ExecuteNonQuery(DbRequests.CmdBeginDownloadUnit(terminalID, packageName, packageVersion, unitName));
    }

    /// <summary>
    /// Конец скачивания юнита
    /// </summary>
    /// <param name="terminalID">Идентификатор терминала</param>
    /// <param name="packageName">Имя пакета</param>
    /// <param name="packageVersion">Версия пакета</param>
    /// <param name="unitName">Имя юнита</param>
    /// <returns>Код ошибки</returns>
    public int EndDownloadUnit(string terminalID, string packageName, int packageVersion, string unitName)
    {
      return DbManager.ExecuteNonQuery(DbRequests.CmdEndDownloadUnit(terminalID, packageName, packageVersion, unitName));
    }

    /// <summary>
    /// Начало скачивания пакета
    /// </summary>
    /// <param name="terminalID">Идентификатор терминала</param>
    /// <param name="packageName">Имя пакета</param>
    /// <param name="packageVersion">Версия пакета</param>
    /// <returns>Код ошибки</returns>
    public int StartDownload(string terminalID, string packageName, int packageVersion)
    {
      return DbManager.ExecuteNonQuery(DbRequests.CmdStartDownload(terminalID, packageName, packageVersion));
    }

    /// <summary>
    /// Конец скачивания пакета
    /// </summary>
    /// <param name="terminalID">Идентификатор терминала</param>
    /// <param name="packageName">Имя пакета</param>
    /// <param name="packageVersion">Версия пакета</param>
    /// <returns>Код ошибки</returns>
    public int FinishDownload(string terminalID, string packageName, int packageVersion)
    {
      return DbManager.ExecuteNonQuery(DbRequests.CmdFinishDownload(terminalID, packageName, packageVersion));
    }

    /// <summary>
    /// Выборка статистики
    /// </summary>
    /// <param name="terminalID">Идентификатор терминала</param>
    /// <param name="packageName">Имя пакета</param>
    /// <param name="packageVersion">Версия пакета</param>
    /// <returns>Список статистических записей</returns>
    public ICollection GetTerminalStatistic(string terminalID, string packageName, int packageVersion)
    {
      return DbManager.ExecuteQuery<TerminalStatistic>(DbRequests.CmdGetTerminalStatistic(terminalID, packageName, packageVersion));
    }

    /// <summary>
    /// Returns the value of ExecuteNonQuery for the summary status update of the given terminal.
    /// </summary>
    public int UpdateUnitSummaryState(string terminalID, string statusMessage)
    {
      return DbManager.ExecuteNonQuery(DbRequests.CmdUpdateUnitSummaryState(
        terminalID, statusMessage));
    }

    /// <summary>
    /// Same as UpdateUnitSummaryState, but also passes flNextContentState to its own command.
    /// </summary>
    public int UpdateUnitSummaryStateEx(string terminalID, string statusMessage, bool flNextContentState)
    {
      return DbManager.ExecuteNonQuery(DbRequests.CmdUpdateUnitSummaryStateEx(
        terminalID, statusMessage, flNextContentState));
    }

    /// <summary>
    /// Sends the package, unit and the four download, install and play times in one command, so a
    /// terminal's report on a unit is stored by a single call.
    /// </summary>
    public int ReplyContentState(string terminalID, int customerID, string packageName, int packageVersion,
      bool dropOldContent, string unitName, string unitType, DateTime beginDownloadTime, DateTime endDownloadTime,
      DateTime installTime, DateTime playTime)
    {
      // The argument order must match CmdReplyContentState, since several neighbouring parameters
      // share the same type and a swap would still compile.
      return DbManager.ExecuteNonQuery(DbRequests.CmdReplyContentState(
        terminalID, packageName, packageVersion, dropOldContent, unitName, unitType,
        beginDownloadTime, endDownloadTime, installTime, playTime));
    }
  }
}
