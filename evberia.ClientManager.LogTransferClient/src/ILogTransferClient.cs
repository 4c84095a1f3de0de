using ClientLibraryNet;
using ProfileLibraryNet;

namespace evberia.ClientManager.LogTransferClient
{
    //***************************************************************
    // Interface: ILogTransferClient
    // Description: Periodic transfer of the terminal's log files
    //***************************************************************
    public interface ILogTransferClient
    {
        void Init(string terminalID, string applicationDir, string dataDir, TerminalProfile profile, ErrorLogObject errorLog);

        void SetProperties(TerminalProfile profile);

        void Start();

        void Stop();
    }
}
