/*
 * Declares a manager class whose only member is an empty constructor.
 */
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Managers
{
    public class AuthorizationManager
    {
        public AuthorizationManager()
        {
        }
    }
}
