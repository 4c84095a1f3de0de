/*
 * Static helpers that turn a client unit's name and version into a file path or a display name,
 * plus a fixed error-source label.
 */
namespace evberia.ClientManager.ClientEngineNet
{
	using System;
	using System.IO;

	public class Globals
    {
        public static string ErrorSource
        {
            get { return "ClientEngineNet"; }
        }

		public static string MakePath(string folder, ClientUnit unit)
		{
			// For Name "core" and Version 3 this gives folder\core.zip,3.
			return Path.Combine(folder, string.Format("{0}.zip,{1}", unit.Name, unit.Version)); // unit name as file name
		}

		public static string GetName(ClientUnit unit)
		{
			return unit.Name + " v." + unit.Version;
		}
    }
}
