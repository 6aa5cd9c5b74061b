using Matrix.Xml;

namespace Derby.XMPP
{
	/// <summary>
	/// グループ(ルーム)リストの要素.
	/// 要求はtypeで取得するルームの種類を指定する(空なら全て).
	/// 結果はXElementParserRoomListで読む.
	/// <query xmlns="neigh:chat:roomlist" type="種類"/>
	/// </summary>
	public class QueryRoomList : XmppXElement
	{
		public const string NameSpace = "neigh:chat:roomlist";
		public const string TagName = "query";

		public QueryRoomList() : base(NameSpace, TagName)
		{
		}

		public string Type
		{
			get { return this.GetAttribute("type"); }
			set { this.SetAttribute("type", value); }
		}
	}
}
