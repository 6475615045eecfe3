/*
 * Sends the game's support actions to ZendeskSDK's SupportService through one lazily created
 * instance. Auth must run before CreateTicket, because the request text carries the client id
 * stored by Auth (0 until then) together with the build version.
 */
using ZendeskSDK;

namespace PWD
{
	public class ZendeskManager : ISupportController
	{
		private static ZendeskManager _instance;

		private uint _clientId;
		private string _userName;

		public static ZendeskManager Instance
		{
			get { return _instance ?? (_instance = new ZendeskManager()); }
		}

		public void Init()
		{
			Log.Info(LogChannels.Client, "Support initialized");
		}

		public void Auth(uint clientId, string userName)
		{
			_clientId = clientId;
			_userName = userName;
			SupportService.SetIdentity(_clientId.ToString(), _userName);
		}

		public void ViewHelp()
		{
			SupportService.ShowHelpCenter();
		}

		public void CreateTicket()
		{
			SupportService.CreateRequest(string.Format("ID: {0} V. {1}", _clientId, BuildInfo.Instance.Version));
		}

		public void ViewTickets()
		{
			SupportService.ShowRequests();
		}
	}
}
