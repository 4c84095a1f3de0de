namespace evberia.ClientManager.UploadMonitor
{
	public interface ITimePicker
	{
		void SelectDateTimeDlg();
	}
}
