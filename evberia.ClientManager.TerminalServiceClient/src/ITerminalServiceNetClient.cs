using adoDB = ADODB;
using System.Runtime.InteropServices;

namespace evberia.ClientManager.TerminalServiceClient
{
    /// <summary>
    /// The terminal service client as its COM host sees it.
    /// </summary>
    [ComVisible(true)]
    public interface ITerminalServiceNetClient
    {
        string URL { get; set; }
        short Port { get; set; }
        string CallPath { get; set; }
        string User { get; set; }
        string Password { get; set; }
        bool UseProxy { get; set; }
        string ProxyAddress { get; set; }
        short ProxyPort { get; set; }
        string ProxyUser { get; set; }
        string ProxyPassword { get; set; }

        adoDB.Recordset GetLicense(string installKey);

        adoDB.Recordset CallService(string terminalID, string ipAddress,
            short memoryState, short deadState, short cpuState, short[] diskState,
            adoDB.Recordset errors, out string serverTime);

        void SetRuntimeError(string terminalID, int errorCode);
    }
}
