/*
 * Picker contract: SelectDateTimeDlg shows the dialog, then GetDateTime reads the chosen value.
 */
namespace evberia.ClientManager.UploadMonitor
{
	public interface ITimePicker
	{
		void SelectDateTimeDlg();
		System.DateTime GetDateTime();
	}
}
