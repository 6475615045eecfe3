/*
 * Carries up to seven string slots plus an optional card and message for one statistics record;
 * because every constructor parameter is optional, callers can fill only the slots they need by
 * name.
 */
namespace PWD
{
	public class StatisticData
	{
		public string st0;
		public string st1;
		public string st2;
		public string st3;
		public string st4;
		public string st5;
		public string st6;

		public StatisticData(string st0 = null, string st1 = null, string st2 = null, string st3 = null, string st4 = null,
			string st5 = null, string st6 = null, ICardInstance cardInstance = null, string customMessage = null)
		{
			this.st0 = st0;
			this.st1 = st1;
			this.st2 = st2;
			this.st3 = st3;
			this.st4 = st4;
			this.st5 = st5;
			this.st6 = st6;
			CardInstance = cardInstance;
			CustomMessage = customMessage;
		}

		/// <summary>
		/// Alias for st2: writing either one changes the other.
		/// </summary>
		public string CurrencyAction
		{
			get { return st2; }
			set { st2 = value; }
		}

		public ICardInstance CardInstance { get; set; }
		public string CustomMessage { get; set; }
	}
}
