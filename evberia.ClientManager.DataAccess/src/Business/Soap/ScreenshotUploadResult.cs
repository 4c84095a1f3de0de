/*
 * Reply for a screenshot upload: a success flag, plus an error message on failure.
 */
namespace evberia.ClientManager.DataAccess.Business.Soap
{
  public class ScreenshotUploadResult
  {
    public bool Result;
    public string Message;
  }
}
