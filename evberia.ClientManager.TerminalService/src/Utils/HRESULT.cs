/*
 * Packs severity, facility and code into one HRESULT integer by bit shifting.
 */
namespace evberia.ClientManager.TerminalService.Utils
{
    public static class HRESULT
    {
        public static int MAKE_HRESULT(int sev, int fac, int code)
        {
            // Severity 1 sets bit 31, so the result is negative.
            return (sev << 31) | (fac << 16) | code;
        }
    }
}
