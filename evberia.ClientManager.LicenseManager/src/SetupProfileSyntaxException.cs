/*
 * Exception thrown when a required setup profile value is missing or out of range.
 */
using System;

namespace evberia.ClientManager.LicenseManager
{
    public class SetupProfileSyntaxException : Exception
    {
        public SetupProfileSyntaxException (string msg)
            : base(msg)
        {
        }
    }
}
