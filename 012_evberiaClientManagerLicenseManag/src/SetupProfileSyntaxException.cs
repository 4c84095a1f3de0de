using System;

namespace evberia.ClientManager.LicenseManager
{
    public class SetupProfileSyntaxException : Exception
    {
        public SetupProfileSyntaxException (string msg)
        {
            Message = msg;
        }

        public string Message
        {
            get;
            private set;
        }
    }
}
