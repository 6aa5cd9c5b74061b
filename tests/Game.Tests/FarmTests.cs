using System.Collections;
using System.Reflection;
using HttpConnectionClubContents;
using UnityEngine;
using Xunit;

public class FarmTests : EngineTest
{
	// Makes the objects along the path under the parent, or finds them.
	static GameObject Child(GameObject parent, string path)
	{
		Transform at = parent.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = at.Find(name);
			if (next == null)
			{
				next = new GameObject(name).transform;
				next.parent = at;
			}
			at = next;
		}
		return at.gameObject;
	}

	static UILabel Label(GameObject parent, string path)
	{
		return Child(parent, path).AddComponent<UILabel>();
	}

	// As HttpConnection reads a reply: every key of the JSON object with its value.
	static Hashtable Reply(string json)
	{
		JSONObject obj = new JSONObject(json);
		Hashtable table = new Hashtable();
		for (int i = 0; i < obj.Count; i++)
		{
			table.Add(obj.keys[i], obj.list[i]);
		}
		return table;
	}

	// A farm name with a character text/fontcode lacks is refused with the secretary's comment;
	// one it holds is kept on the scene before the server is asked.
	[Fact]
	public void FarmNameIsCheckedAgainstFontcode()
	{
		// The first scene's SoundManager and cameras; no frame runs, so the scene is built here, not pushed.
		Player.LoadFirstScene("sceneSetting");
		GameObject sceneObject = new GameObject("sceneSetting");
		sceneObject.SetActive(false);
		SceneSetting scene = sceneObject.AddComponent<SceneSetting>();
		GameObject layerObject = new GameObject("layerSettingFarmName");
		UILabel name = Label(layerObject, "Anchor(Up)/InputWindow/Input(FarmName)/Label");
		Child(layerObject, "Anchor(Up)/Button(Next)");
		Child(layerObject, "Anchor(Bottom)");
		LayerSettingFarmName layer = layerObject.AddComponent<LayerSettingFarmName>();
		layerObject.transform.parent = sceneObject.transform;
		GameObject commentObject = new GameObject("CommonComment");
		UILabel commentLabel = Label(commentObject, "Panel/Label");
		typeof(LayerSettingFarmName).GetField("comment", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(layer, commentObject.AddComponent<Comment>());

		name.text = "Ab☃";
		layer.pushButtonNext();
		Assert.Equal("恐れ入りますが私には読めないお名前のようです。別の呼び方を教えていただけますか？", commentLabel.text);
		Assert.Equal("", scene.FarmName);

		name.text = "サクラ牧場";
		layer.pushButtonNext();
		Assert.Equal("サクラ牧場", scene.FarmName);
	}

	// Newborn colts get two parts from text/HorseRandomName: shared or 牡 ones, never a 牝-only one.
	[Fact]
	public void NewbornColtsGetRandomNamesFromTheList()
	{
		string[] male = { "サクラ", "カゼ", "ホシ", "ソラ", "ミドリ", "ハヤテ", "ツバサ", "アサヒ", "ユメ", "ヒカリ", "オー", "マル", "キング", "イカヅチ", "ハガネ", "タイガ" };
		BornInput[] colts = new BornInput[20];
		for (int i = 0; i < colts.Length; i++)
		{
			GameObject bornObject = new GameObject("BornInput");
			Label(bornObject, "Input/Label");
			Label(bornObject, "Label(CrownName)");
			Label(bornObject, "Label(Sex)");
			colts[i] = bornObject.AddComponent<BornInput>();
			colts[i].sex = 0;
		}
		PlayerLoop.RunFrame();

		foreach (BornInput colt in colts)
		{
			string horseName = colt.getInputName();
			Assert.InRange(horseName.Length, 2, 9);
			Assert.Contains(male, first => horseName.StartsWith(first) && System.Array.IndexOf(male, horseName.Substring(first.Length)) >= 0);
		}
	}

	// The club top reply of a member is read into the club's values the club layer shows.
	[Fact]
	public void ClubTopReplyIsReadIntoTheClubInformation()
	{
		ConnectionClubTopJoin connection = new ConnectionClubTopJoin();
		connection.reciveResultData(Reply("{\"club_join_flag\":\"1\",\"club_data\":{\"club_id\":\"12\",\"name\":\"サクラ会\",\"member_count\":\"5\",\"club_type\":\"1\"},\"enroll_num\":\"3\",\"notice_text_array\":[\"大会開催中\",\"新メンバー\"],\"message\":\"ようこそ\"}"));
		ClubInformation club = new GameObject("ClubInformation").AddComponent<ClubInformation>();
		club.ApplyData(ref connection.clubJson);

		Assert.Equal(3, connection.enrollNum);
		Assert.Equal(new[] { "大会開催中", "新メンバー" }, connection.noticeTextList);
		Assert.Equal("サクラ会", club.ClubInfoData.Name);
		Assert.Equal(5, club.ClubInfoData.MemberCount);
		Assert.Equal(12L, club.ClubInfoData.ClubId);
		Assert.Equal(ClubInformation.CLUB_TYPE.OWN_LEADER, club.ClubInfoData.ClubType);
	}

	// The awakening reply's horse list finds the chosen horse by id, and none for an id it lacks.
	[Fact]
	public void AwakeningReplyFindsTheChosenHorse()
	{
		HttpConnectionAwakeningExecute connection = new HttpConnectionAwakeningExecute();
		connection.reciveResultData(Reply("{\"horse_data\":[{\"horse_id\":\"101\"},{\"horse_id\":\"205\",\"awakening_items\":{\"21\":\"2\",\"32\":\"1\"}}],\"item_data\":{\"21\":5}}"));

		JSONObject horse = connection.FindHorseJsonData(205);
		Assert.Equal("205", horse["horse_id"].str);
		Assert.Equal("2", horse["awakening_items"]["21"].str);
		Assert.Null(connection.FindHorseJsonData(999));
	}
}
