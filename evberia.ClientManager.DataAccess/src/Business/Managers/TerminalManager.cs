/*
 * Writes terminal statistics and screenshots, and reads or deletes a stored screenshot, each
 * through one DbRequests command run by DbManager.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Data;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Managers
{
    public class TerminalManager
    {
        public int UpdateStatistic(int customerID, string terminal_id, int package_id, string unitName, string unitType, int version, string contentType,
            DateTime begin_download_time, DateTime end_download_time, DateTime install_time, DateTime play_time, out int val)
        {
            IDataParameter valParam;
            int res = DbManager.ExecuteNonQuery(DbRequests.CmdUpdateStatistic(customerID, terminal_id, package_id, unitName, unitType, version, contentType,
                begin_download_time, end_download_time, install_time, play_time, out valParam));
            // The command builder hands back its output parameter. Its Value is read only after
            // ExecuteNonQuery, once the database has filled it, and is cast to int into val.
            val = (int)valParam.Value;
            return res;
        }

        public int UpdateScreenshot(int customerID, string terminal_id, byte[] image, int img_length)
        {
            // The byte array and its length are passed separately; img_length is forwarded
            // unchanged.
            return DbManager.ExecuteNonQuery(DbRequests.CmdUpdateScreenshot(customerID, terminal_id, image, img_length));
        }

        public TerminalScreenshot GetScreenshot(int customerID, string terminalID)
        {
            IList res = DbManager.ExecuteQuery<TerminalScreenshot>(DbRequests.CmdGetScreenshot(customerID, terminalID));
            // Returns the first matching row, or null when there is none.
            if (res == null || res.Count <= 0)
                return null;

            return res[0] as TerminalScreenshot;
        }

        public int DeleteScreenshot(int customerID, string terminalID)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdDeleteScreenshot(customerID, terminalID));
        }
    }
}
