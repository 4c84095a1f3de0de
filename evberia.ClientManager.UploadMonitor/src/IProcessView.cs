namespace evberia.ClientManager.UploadMonitor
{
	/// <summary>
	/// Summary description for IProcessView.
	/// </summary>
	public interface  IProcessView
	{
		/// <summary>
		/// Receives the bar maximum, the current value and a status message.
		/// </summary>
		void UpdateProgressBar(int max, double newValue, string message);
		void LogEvent(string message);
	}
}
