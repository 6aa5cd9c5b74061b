/*
 * Holds a room's name and description, which only the two-argument constructor sets; the
 * parameterless one leaves both null.
 */
namespace Derby.XMPP
{
	public class XMPPRoomInfo {

		/// <summary>
		/// ルーム名
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// ルームの説明 
		/// </summary>
		public string Description { get; private set; }

		public XMPPRoomInfo()
		{
		}

		public XMPPRoomInfo(string i_name , string i_description)
		{
			this.Name = i_name;
			this.Description = i_description;
		}
	}
}
