/// <summary>
/// チャットで表示する厩舎のアイコン
/// </summary>
public class ChatIcon
{
	/// <summary>
	/// アイコンのデータ. サーバーから届いたicon_dataをそのまま持つ.
	/// </summary>
	public class Data
	{
		public Data(JSONObject i_json)
		{
			this.Json = i_json;
		}

		public JSONObject Json
		{
			get;
			private set;
		}
	}
}
