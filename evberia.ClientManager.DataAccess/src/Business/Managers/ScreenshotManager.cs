/*
 * Writes and reads terminal screenshots through DbManager. Upload failures are reported in the
 * returned result instead of being thrown, while read errors propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.MsSqlBroker;
using evberia.ClientManager.DataAccess.Business.Soap;

namespace evberia.ClientManager.DataAccess.Business.Managers
{
  /// <summary>
  /// Управление скриншотами.
  /// </summary>
  public class ScreenshotManager
  {
    public ScreenshotUploadResult UploadScreenshot(ScreenshotUploadQuery query)
    {
      ScreenshotUploadResult result = new ScreenshotUploadResult();
      result.Result = true;
      try
      {
        DbManager.ExecuteNonQuery(DbRequests.CmdUploadScreenshot(
          query.CustomerID, query.Buffer, query.TerminalID));
      }
      catch (Exception exc)
      {
        // Any exception, connection failures included, becomes Result false with the exception's
        // message.
        result.Result = false;
        result.Message = exc.Message;
      }

      return result;
    }

    public static TerminalScreenshot GetScreenshot(string terminalId)
    {
      ICollection screenshots = DbManager.ExecuteQuery<TerminalScreenshot>(DbRequests.CmdGetScreenshot(terminalId));
      // Only the first row is returned; extra rows are ignored, and an empty result gives null.
      foreach(TerminalScreenshot screenshot in screenshots)
      {
        return screenshot;
      }

      return null;
    }

    /// <summary>
    /// Returns every mapped screenshot row for the customer, possibly an empty list.
    /// </summary>
    public static ICollection GetScreenshots(int customerId)
    {
      return DbManager.ExecuteQuery<TerminalScreenshot>(DbRequests.CmdGetScreenshots(customerId));
    }
  }
}
