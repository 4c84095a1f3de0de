using System;

namespace evberia.ClientManager.UploadMonitor
{
	/// <summary>
	/// Summary description for StopThreadException.
	/// </summary>
	public class StopThreadException : System.Exception
	{
		/// <summary>
		/// ThreadControl.CheckState throws this to unwind a worker once a stop is signalled.
		/// </summary>
		public StopThreadException(): base()
		{
		}
		
	}
}
