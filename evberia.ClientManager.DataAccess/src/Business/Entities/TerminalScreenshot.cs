/*
 * Holds the stored screenshot of one terminal for a customer: the raw picture bytes, the terminal
 * id and the time it was last updated. TerminalManager.GetScreenshot returns the first such row it
 * finds, or null.
 */
using System;
using System.Data;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Entities
{
	public class TerminalScreenshot
	{
        private int      _CustomerID    ;
        private byte[]   _Picture       ;
        private string   _TerminalID    ;
        private DateTime _UpdateDate    ;        

        [PropertyMapping("customer_id", 4, SqlDbType.Int)]
        public int CustomerID
        {
            get { return _CustomerID; }
            set { _CustomerID = value; }
        }

        /// <summary>
        /// Raw image bytes exactly as read for the Image type; no format is checked here.
        /// </summary>
        [PropertyMapping("picture", 16, SqlDbType.Image)]
        public byte[] Picture
        {
            get { return _Picture; }
            set { _Picture = value; }
        }

        [PropertyMapping("terminal_id", 30, SqlDbType.NVarChar)]
        public string TerminalID
        {
            get { return _TerminalID; }
            set { _TerminalID = value; }
        }

        [PropertyMapping("updated_time", 8, SqlDbType.DateTime)]
        public DateTime UpdateDate
        {
            get { return _UpdateDate; }
            set { _UpdateDate = value; }
        }
	}
}
