namespace evberia.ClientManager.TerminalService.Utils
{
    public static class HRESULT
    {
        public static int MAKE_HRESULT(int sev, int fac, int code)
        {
            return ((((int)sev)<<31) | (((int)fac)<<16) | ((int)(code)));
        }
    }
}
