using Matrix.Xmpp.Client;

namespace Derby.XMPP
{
	/// <summary>
	/// メッセージの既読を要求するIq
	/// </summary>
	public class ReadIq : Iq
	{
		public QueryRead Read
		{
			get { return this.Element<QueryRead>(); }
			set { this.Replace(value); }
		}
	}
}
