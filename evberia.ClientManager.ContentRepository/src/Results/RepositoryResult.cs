/*
 * Base reply carrying a success flag and the error text on failure.
 */
namespace evberia.ClientManager.ContentRepository.Results
{
	public class RepositoryResult
	{
		public bool Result;
		public string Message;
	}
}
