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
			Log.Info(LogChannels.Client, "Support user {0} ({1})", _userName, _clientId);
		}

		public void ViewHelp()
		{
			Log.Info(LogChannels.Client, "Support help requested by {0}", _clientId);
		}

		public void CreateTicket()
		{
			Log.Info(LogChannels.Client, "Support ticket requested by {0}", _clientId);
		}

		public void ViewTickets()
		{
			Log.Info(LogChannels.Client, "Support tickets requested by {0}", _clientId);
		}
	}
}
