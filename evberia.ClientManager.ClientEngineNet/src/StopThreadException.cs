/*
 * Empty marker exception that aborts a package download run.
 */
namespace evberia.ClientManager.ClientEngineNet
{
	using System;

	public class StopThreadException : Exception
	{
		public StopThreadException()
		{
		}
	}
}
