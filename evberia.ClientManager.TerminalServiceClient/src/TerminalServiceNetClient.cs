using adoDB = ADODB;
using evberia.ClientManager.TerminalService.Adapters;
using evberia.ClientManager.TerminalService.Utils;
using System;
using System.Net;
using System.Runtime.InteropServices;

namespace evberia.ClientManager.TerminalServiceClient
{
    using TerminalServiceNet;

    [ComVisible(true)]
    [Guid("74A7EA0B-C160-43a5-8320-7AEC0222DD8F")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class TerminalServiceNetClient : ITerminalServiceNetClient
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TerminalServiceNetClient()
        {
            this.Port = 80;
            this.UseProxy = false;
        }

        #region Public properties
        public string URL { get; set; }
        public short Port { get; set; }
        public string CallPath { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public bool UseProxy { get; set; }
        public string ProxyAddress { get; set; }
        public short ProxyPort { get; set; }
        public string ProxyUser { get; set; }
        public string ProxyPassword { get; set; }
        #endregion

        #region Public methods
        /// <summary>
        /// Gets the license for the given install key.
        /// </summary>
        /// <param name="installKey"></param>
        /// <returns></returns>
        public adoDB.Recordset GetLicense(string installKey)
        {
            string licenseRS;

            // Create web service client
            TerminalService serviceNet = CreateClient();

            try
            {
                // Get a license string from the SOAP service
                TerminalServiceResult result = serviceNet.GetLicense(installKey, out licenseRS);

                // Convert the license string to a recordset
                adoDB.Recordset licenseRecordset =
                    RecordsetSOAPAdapter.GetRecordset(licenseRS);

                // Check for errors in service response
                if (result.Success == false)
                    throw new COMException(result.ErrMsg,
                        HRESULT.MAKE_HRESULT(1, 1, 6120));

                // Return cliente license recordset
                return licenseRecordset;

            }
            finally
            {
                if (serviceNet != null)
                    serviceNet.Dispose();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="terminalID"></param>
        /// <param name="ipAddress"></param>
        /// <param name="memoryState"></param>
        /// <param name="deadState"></param>
        /// <param name="cpuState"></param>
        /// <param name="diskState"></param>
        /// <param name="errors"></param>
        /// <param name="serverTime"></param>
        /// <returns></returns>
        public adoDB.Recordset CallService(string terminalID, string ipAddress,
            short memoryState, short deadState, short cpuState, short[] diskState,
            adoDB.Recordset errors, out string serverTime)
        {
            string storeRS;
            DateTime currentServerTime;

            // Create web service client
            TerminalService serviceNet = CreateClient();

            try
            {
                // Call web service method
                TerminalServiceResult result = serviceNet.CallServer(terminalID,
                    ipAddress, memoryState, deadState, cpuState, diskState,
                    RecordsetSOAPAdapter.GetXmlString(errors),
                    out currentServerTime, out storeRS);

                // Check for errors in service response
                if (result.Success == false)
                    throw new COMException(result.ErrMsg,
                        HRESULT.MAKE_HRESULT(1, 1, 6120));

                // Return server-time
                serverTime = currentServerTime.ToString("dd-MM-yyyy-HH-mm-ss-ff");

                // Convert the store list string to a recordset
                adoDB.Recordset store =
                    RecordsetSOAPAdapter.GetRecordset(storeRS);

                // Return store list
                return store;
            }
            finally
            {
                if (serviceNet != null)
                    serviceNet.Dispose();
            }
        }

        /// <summary>
        /// Notifies a runtime error of the terminal.
        /// </summary>
        /// <param name="terminalID"></param>
        /// <param name="errorCode"></param>
        public void SetRuntimeError(string terminalID, int errorCode)
        {
            // Create web service client
            using (TerminalService serviceNet = CreateClient())
            {
                // Call web service method
                TerminalServiceResult result = serviceNet.SetRuntimeError(
                    terminalID, errorCode);

                // Check for errors in service response
                if (result.Success == false)
                    throw new COMException(result.ErrMsg,
                        HRESULT.MAKE_HRESULT(1, 1, 6120));
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Create the Client
        /// </summary>
        /// <returns></returns>
        private TerminalService CreateClient()
        {
            TerminalService serviceNet = new TerminalService();
            serviceNet.Url = prepareUri(URL, Port, CallPath);

            var serviceHeader = new AuthenticationHeader();
            serviceHeader.User = User;
            serviceHeader.Password = Password;
            serviceNet.AuthenticationHeaderValue = serviceHeader;

            if (UseProxy)
            {
                var uribuilder = new UriBuilder(Uri.UriSchemeHttp, ProxyAddress, ProxyPort);
                var webproxy = new WebProxy(uribuilder.Uri, true);
                webproxy.Credentials = new NetworkCredential(ProxyUser, ProxyPassword);
                serviceNet.Proxy = webproxy;
            }

            return serviceNet;
        }

        /// <summary>
        /// Definie com base no host e demais parametros a url completa do serviço treminalservice
        /// </summary>
        /// <param name="host"></param>
        /// <param name="port"></param>
        /// <param name="callPath"></param>
        /// <returns></returns>
        private string prepareUri(string host, short port, string callPath)
        {
            UriBuilder uribuilder = new UriBuilder(host);
            uribuilder.Port = port;
            uribuilder.Path = callPath;

            if ( !host.StartsWith("http://") && !host.StartsWith("https://") && port == 443)
            {
                uribuilder.Scheme = Uri.UriSchemeHttps;
            }            

            return uribuilder.Uri.AbsoluteUri;            
        }
        #endregion
    }
}
