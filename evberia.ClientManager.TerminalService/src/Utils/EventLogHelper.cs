using System.Diagnostics;

namespace evberia.ClientManager.TerminalService.Utils
{
	/// <summary>
	/// Helper estático para escribir en el registro de sucesos.
	/// </summary>
	public static class EventLogHelper
	{
		/// <summary>
		/// Escribe en el log.
		/// </summary>
		/// <param name="type">Tipo del mensaje.</param>
		/// <param name="message">Mensaje a escribir en el log.</param>
		/// <param name="stack">Traza de llamadas que se añade al mensaje.</param>
		public static void WriteToLog(EventLogEntryType type, string message, string stack)
		{
			// Any failure, such as lacking rights to create the source, is swallowed, so logging
			// never throws to the caller.
			try
			{
				// Si no existe el origen con el que vamos a meter entradas en el registro de sucesos lo creamo.
				if (! EventLog.SourceExists("composer network services"))
				{
					EventLog.CreateEventSource("composer network services", "Terminal Service");
				}

				// A null stack concatenates as empty, leaving the trace header alone.
				message = message + "\r\n\r\nCall trace:\r\n" + stack;
				EventLog.WriteEntry("composer network services", message, type);
			}
			catch
			{
			}
		}
	}
}
