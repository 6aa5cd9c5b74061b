using System.Xml.Linq;
using Matrix.Xmpp.Client;

namespace Derby.XMPP
{
	/// <summary>
	/// 受信した個別メッセージのデータ
	/// </summary>
	public class MessageData
	{
		public MessageData(Message i_message)
		{
			// 個別メッセージの送信元は、相手の厩舎のJID
			this.UserId = i_message.From == null ? string.Empty : i_message.From.User;
			this.Message = i_message.Body;
			// スタンプなどのメディアは <media xmlns="neigh:media" type="..."><id>メディアID</id></media>
			XElement media = i_message.Element(XName.Get("media", "neigh:media"));
			this.MediaId = media == null ? null : (string)media.Element(XName.Get("id", "neigh:media"));
		}

		/// <summary>
		/// 送信者の厩舎ID
		/// </summary>
		public string UserId
		{
			get;
			protected set;
		}

		/// <summary>
		/// 本文. 本文の無いメッセージ(スタンプなど)はnull.
		/// </summary>
		public string Message
		{
			get;
			private set;
		}

		/// <summary>
		/// メディア(スタンプなど)のID. メディアの無いメッセージはnull.
		/// </summary>
		public string MediaId
		{
			get;
			private set;
		}
	}
}
