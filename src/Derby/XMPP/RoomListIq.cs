using Matrix.Xmpp.Client;

namespace Derby.XMPP
{
	/// <summary>
	/// グループ(ルーム)リストを要求するIq
	/// </summary>
	public class RoomListIq : Iq
	{
		public QueryRoomList RoomList
		{
			get { return this.Element<QueryRoomList>(); }
			set { this.Replace(value); }
		}
	}
}
