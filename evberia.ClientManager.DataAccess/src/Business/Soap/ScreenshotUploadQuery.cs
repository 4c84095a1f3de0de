/*
 * Carries a screenshot byte buffer together with customer and terminal identifiers.
 */
using System;
namespace evberia.ClientManager.DataAccess.Business.Soap
{
    public struct ScreenshotUploadQuery
    {
        // db data
        public int CustomerID;
        public byte[] Buffer;
        public string TerminalID;
    }
}
