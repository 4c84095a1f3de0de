// Stands in for the evberia LogTransferService server at /LogTransferService/LogTransferService.asmx (not
// in the repo), to which LogTransferClient uploads the terminal's log files. Served by stubs/AspNetHost
// from a site folder: LogTransferService/LogTransferService.asmx and Web.config beside it, this dll in bin/.
// Every call checks the AuthenticationHeader against the Web.config settings LogTransferUser and
// LogTransferPassword and answers false on a mismatch. A session receives one file: LogTransferInitialize
// opens <store>/<terminalID>/<session>.part, LogTransferProcess writes count bytes of buffer at offset,
// LogTransferFinalize stores it as <store>/<terminalID>/<fileName> (replacing a file of that name) and only
// then answers true, LogTransferCancel discards it. <store> is the setting LogTransferStore (~ = the site).
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace LogTransferService
{
    public class AuthenticationHeader : SoapHeader
    {
        public string User;
        public string Password;
    }

    [WebService(Namespace = "http://evberia.com/ClientManager/")]
    public class LogTransferService : WebService
    {
        // open sessions: the file being received and the file it is stored as
        private static readonly Dictionary<Guid, string[]> sessions = new Dictionary<Guid, string[]>();

        public AuthenticationHeader AuthenticationHeaderValue;

        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public bool LogTransferInitialize(string terminalID, string fileName, out Guid session)
        {
            session = Guid.Empty;
            if (!Authenticated)
                return false;

            string store = WebConfigurationManager.AppSettings["LogTransferStore"];
            string folder = Path.Combine(store.StartsWith("~") ? HostingEnvironment.MapPath(store) : store, terminalID);
            Directory.CreateDirectory(folder);
            session = Guid.NewGuid();
            string part = Path.Combine(folder, session + ".part");
            File.Create(part).Close();
            lock (sessions)
                sessions[session] = new[] { part, Path.Combine(folder, Path.GetFileName(fileName)) };
            return true;
        }

        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public bool LogTransferProcess(Guid session, int offset, int count, byte[] buffer)
        {
            string[] file = Find(session);
            if (file == null)
                return false;

            using (FileStream stream = new FileStream(file[0], FileMode.Open, FileAccess.Write))
            {
                stream.Position = offset;
                stream.Write(buffer, 0, count);
            }
            return true;
        }

        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public bool LogTransferFinalize(Guid session)
        {
            string[] file = Find(session);
            if (file == null)
                return false;

            File.Delete(file[1]);
            File.Move(file[0], file[1]);
            lock (sessions)
                sessions.Remove(session);
            return true;
        }

        [WebMethod]
        [SoapHeader("AuthenticationHeaderValue")]
        public void LogTransferCancel(Guid session)
        {
            string[] file = Find(session);
            if (file == null)
                return;

            lock (sessions)
                sessions.Remove(session);
            File.Delete(file[0]);
        }

        private bool Authenticated
        {
            get
            {
                return AuthenticationHeaderValue != null
                    && AuthenticationHeaderValue.User == WebConfigurationManager.AppSettings["LogTransferUser"]
                    && AuthenticationHeaderValue.Password == WebConfigurationManager.AppSettings["LogTransferPassword"];
            }
        }

        // the open session, if the caller is authenticated
        private string[] Find(Guid session)
        {
            string[] file;
            lock (sessions)
                return Authenticated && sessions.TryGetValue(session, out file) ? file : null;
        }
    }
}
