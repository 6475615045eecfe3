/*
 * Support entry points: authenticate with a client id and a name, then show help or tickets.
 */
namespace PWD
{
	public interface ISupportController
	{
		void Auth(uint clientId, string userName);
		void ViewHelp();
		void CreateTicket();
		void ViewTickets();
	}
}
