using System;

namespace evberia.ClientManager.DataAccess.MsSqlBroker
{
    /// <summary>
    /// All the posibles modes to update the Database.
    /// </summary>
    public enum UpdateMode
    {
        /// <summary>Indicates that the DB has to be updated always.</summary>
        /// <remarks>Ganz gleich ob die Object-Dirty oder nicht.</remarks>
        AlwaysUpdate,
        /// <summary>Indicates that the DB should not be updated.</summary>
        DoNotUpdate,
        /// <summary>Indicates that the DB has to be updated only if the Database values are Dirty.</summary>
        /// <remarks>Gerade wenn Dirty</remarks>
        OnlyIfDirty
    };
}
