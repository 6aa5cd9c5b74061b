/*
 * Runs a short congratulatory dialogue after a race win and then removes itself. Update picks a
 * script method from raceId, and each script is a small state machine driven by step. An even step
 * creates one comment through setComment and moves step to the next odd value. An odd step waits
 * until the comment calls callBackNext, which moves step to the following even value. The last
 * even step tells anchorUp raceWinCommentEnd and destroys this object, and OnDestroy then sets the
 * home update flag.
 */
using UnityEngine;

public class DialogWinCommnent : MonoBehaviour {
	/*
	 * public members
	 */

	public int step;
	/// <summary>
	/// Last comment created by setComment. It is replaced by each new message.
	/// </summary>
	public GameObject commentObj;
	public GameObject anchorUp;
	public Comment comment;
	/// <summary>
	/// Selects the script in Update. An id with no script ends the dialogue on the first frame.
	/// </summary>
	public int raceId;
	public string str;
	public string charactor;
	/// <summary>
	/// Set in Start and used as the local position, under anchorUp, of every comment. Its z is also
	/// passed to Comment.start.
	/// </summary>
	public Vector3 commentPosition;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Starts the title BGM with 0.5f as soon as the dialogue appears.
		SoundManager.nextBgm(SoundManager.BGM.TITLE, 0.5f);
		commentPosition = new Vector3(0, 700, -150);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		// Calls nextBgm only when neither the playing nor the queued track is the title BGM, so a
		// title request already pending is not sent again every frame.
		if(SoundManager.getNowBgm() != SoundManager.BGM.TITLE && SoundManager.getNextBgm() != SoundManager.BGM.TITLE)
		{
			SoundManager.nextBgm(SoundManager.BGM.TITLE, 0.5f);
		}
		switch(raceId)
		{
			case 30100: UpdateTriomphe();break;
			case 30103: UpdateBreedersCupClassic(); break;
			case 30101:
			case 30109:
			case 30110:
			case 30111: UpdateDubaiMeeting(); break;
			case 30104:
			case 30105:
			case 30106:
			case 30107:
			case 30112: UpdateHongkong(); break;
			case 30108: UpdateKGVIQES(); break;
			case 30113: UpdateInvestecDerby(); break;
			case 30114:
			case 30115: UpdateDefaultWin(); break; // 海外でテンプレステップのでデフォルト設定
			case 30116: UpdatePegasusWorldCup(); break;
			case 30117: UpdatePegasusWorldCupTurf(); break;
			// Ids with no script are treated as finished at once: anchorUp is notified and the
			// object is destroyed without showing any message.
			default:
				anchorUp.SendMessage("raceWinCommentEnd");
				Destroy(gameObject);
				break;
		}
	}

	void OnDestroy()
	{
		// While the application is quitting, DataManager is left alone. Otherwise destroying this
		// dialogue marks the home screen for an update.
		if (!ApplicationDetector.IsApplicationQuitting)
		{
			DataManager.Instance.appInfo.homeUpdateFlag = true;
		}
	}

	/// <summary>
	/// Sets the comment.
	/// </summary>
	/// <param name="strList">String list.</param>
	/// <param name="pos">Position.</param>
	/// <param name="character">Character.</param>
	/// <param name="parent">Parent.</param>
	void setComment(string[] strList, Vector3 pos, string character, Transform parent = null)
	{
		// A null parent means the comment is attached under anchorUp.
		if (parent == null) parent = anchorUp.transform;
		// The z of pos is given to Comment.start separately, and the full pos is then applied as
		// localPosition after creation.
		commentObj = Comment.start(parent.gameObject, pos.z, strList, character, true);
		commentObj.transform.localPosition = pos;
		comment = commentObj.GetComponent<Comment>();
		// Registers callBackNext by name on this object. That callback is the only thing that
		// moves step from an odd waiting value to the next even one.
		comment.setCallBack (gameObject, "callBackNext");
	}

	void callBackNext()
	{
		// Advances from a waiting step to the next display step. A second call during the same
		// wait would skip one case of the script.
		step ++;
	}

	/// <summary>
	/// Four messages, shown at steps 0, 2, 4 and 6, with the end at step 8. Trace: step 0 shows the
	/// first message and becomes 1. Frames then idle until the callback makes it 2, and so on until
	/// step 8.
	/// </summary>
	void UpdateTriomphe()
	{
		switch(step)
		{
		case 0:
			str = "オーナー、おめでとうございます！\n"
					+"世界中のホースマンの夢、凱旋門賞を\n"
					+"ついに制することができました！";
			charactor = "common_message_face_0_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			// Raising step right after creating the comment makes the next frame land on the
			// waiting case instead of creating a second comment.
			step ++;
			break;
		// Nothing happens here. The step only moves when the comment calls callBackNext.
		case 1:
			break;
		case 2:
			str = "まだ信じられません…本当に夢のようです！このような素晴らしい馬を預けていただき、ありがとうございます！";
			charactor = "common_message_face_1_0";
			string[] str1 = {str};
			setComment(str1, commentPosition, charactor, null);
			step ++;
			break;
		case 3:
			break;
		case 4:
			str = "オーナーおめでとうございます！\n"
					+"世界最高のレースに勝ったオーナーは世界一のオーナーですよ！";
			charactor = "common_message_face_2_0";
			string[] str2 = {str};
			setComment(str2, commentPosition, charactor, null);
			step ++;
			break;
		case 5:
			break;
		case 6:
			str = "そして世界一のオーナーの秘書である私は世界一の秘書ですね！オーナー、これからも一生付いていきます！";
			charactor = "common_message_face_0_0";
			string[] str3 = {str};
			setComment(str3, commentPosition, charactor, null);
			step ++;
			break;
		case 7:
			break;
		case 8:
			// The end notice goes to anchorUp before Destroy, and OnDestroy then sets
			// homeUpdateFlag.
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	/// <summary>
	/// Three messages at steps 0, 2 and 4, with the end at step 6.
	/// </summary>
	void UpdateBreedersCupClassic()
	{
		switch(step)
		{
		case 0:
			str = "オーナー、おめでとうございます！\n"
				+ "ついにダート世界最強の称号を手に\n"
				+ "入れましたね！";
			charactor = "common_message_face_0_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			str = "こんな嬉しい日が来るとは…\n"
				+ "本当に私は幸せ者です、オーナー！\n"
				+ "これからもよろしくお願いします！";
			charactor = "common_message_face_1_0";
			string[] str1 = {str};
			setComment(str1, commentPosition, charactor, null);
			step ++;
			break;
		case 3:
			break;
		case 4:
			str = "オーナーおめでとうございます！\n"
				+ "またひとつ、世界の競馬の歴史に\n"
				+ "その名を刻みましたね！";
			charactor = "common_message_face_2_0";
			string[] str2 = {str};
			setComment(str2, commentPosition, charactor, null);
			step ++;
			break;
		case 5:
			break;
		case 6:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	/// <summary>
	/// Second dispatch on raceId. Ids 30101 and 30109 share one script, and Update only calls this
	/// for the four ids listed.
	/// </summary>
	void UpdateDubaiMeeting()
	{
		switch (raceId) {
		case 30101: { UpdateDubaiWorldCup(); break; }
		case 30109: { UpdateDubaiWorldCup(); break; }
		case 30110: { UpdateDubaiTurf(); break; }
		case 30111: { UpdateDubaiSheemaClassic(); break; }
		}
	}

	/// <summary>
	/// Three messages, with the end at step 6.
	/// </summary>
	void UpdateDubaiWorldCup()
	{
		switch(step)
		{
		case 0:
			str = "うちの厩舎にまたひとつ、\n"
				+ "かけがえのない勲章が増えました。\n"
				+ "オーナー、私は本当に幸せ者です！";
			charactor = "common_message_face_1_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			str = "オーナーおめでとうございます！\n"
				+ "またひとつ、世界の競馬の歴史に\n"
				+ "その名を刻みましたね！";
			charactor = "common_message_face_2_0";
			string[] str1 = {str};
			setComment(str1, commentPosition, charactor, null);
			step ++;
			break;
		case 3:
			break;
		case 4:
			str = "オーナー、おめでとうございます！\n"
					+"これからも、ずっとずっと、素敵な夢を一緒に追いかけましょうね！";
			charactor = "common_message_face_0_0";
			string[] str2 = {str};
			setComment(str2, commentPosition, charactor, null);
			step ++;
			break;
		case 5:
			break;
		case 6:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}

	/// <summary>
	/// Two messages at steps 0 and 2, with the end at step 4.
	/// </summary>
	void UpdateDubaiTurf()
	{
		switch(step)
		{
		case 0:
			str = "さすが、オーナー、おめでとうございます！";
			charactor = "common_message_face_0_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			str = "世界に名を轟かせる最強マイラーが誕生しましたね！";
			charactor = "common_message_face_1_0";
			string[] str1 = {str};
			setComment(str1, commentPosition, charactor, null);
			step ++;
			break;
		case 3:
			break;
		case 4:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	/// <summary>
	/// Three messages, with the end at step 6.
	/// </summary>
	void UpdateDubaiSheemaClassic()
	{
		switch(step)
		{
		case 0:
			str = "オーナー、おめでとうございます！\n"
					+ "遠く離れた異国の地で世界最高峰のレースに勝利することができました！";
			charactor = "common_message_face_2_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			str = "夢を追い、夢を叶えた\n"
				+ "ステイゴールド達と肩を並べる存在になりました！";
			charactor = "common_message_face_1_0";
			string[] str1 = {str};
			setComment(str1, commentPosition, charactor, null);
			step ++;
			break;
		case 3:
			break;
		case 4:
			str = "オーナーの黄金旅程はまだまだこれからです！\n私も一生懸命頑張りますね！";
			charactor = "common_message_face_0_0";
			string[] str2 = {str};
			setComment(str2, commentPosition, charactor, null);
			step ++;
			break;
		case 5:
			break;
		case 6:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Second dispatch on raceId for the five ids Update routes here, each with its own script.
	/// </summary>
	void UpdateHongkong()
	{
		switch (raceId) {
		case 30104: { UpdateHongkongSprint(); break; }
		case 30105: { UpdateHongkongMile(); break; }
		case 30106: { UpdateHongkongCup(); break; }
		case 30107: { UpdateHongkongVase(); break; }
		case 30112: { UpdateQueenElizabeth2(); break; }
		}

	}

	/// <summary>
	/// One message at step 0 and the end at step 2. The same shape is used by the next three
	/// methods.
	/// </summary>
	void UpdateHongkongSprint()
	{
		switch(step)
		{
		case 0:
			str = "世界最強スプリンターの座に\n"
					+"また一歩近づきましたね！\n"
					+"オーナー、おめでとうございます！";
			charactor = "common_message_face_1_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Same one-message pattern as UpdateHongkongSprint, with its own text.
	/// </summary>
	void UpdateHongkongMile()
	{
		switch(step)
		{
		case 0:
			str = "層の厚い地元香港マイラー勢を\n"
			+"見事に一蹴しましたね！\n"
			+"オーナー、おめでとうございます！";
			charactor = "common_message_face_1_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Same one-message pattern, ending at step 2.
	/// </summary>
	void UpdateHongkongCup()
	{
		switch(step)
		{
		case 0:
			str = "アジアにもこの馬の強さを\n"
					+"証明することができました！\n"
					+"オーナー、おめでとうございます！";
			charactor = "common_message_face_1_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Same one-message pattern. Its text is identical to UpdateDefaultWin.
	/// </summary>
	void UpdateHongkongVase()
	{
		switch(step)
		{
		case 0:
			str = "慣れない海外でも、この馬の強さを\n"
					+"存分に発揮してくれました！\n"
					+"オーナー、おめでとうございます！";
			charactor = "common_message_face_1_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	/// <summary>
	/// Two messages from different faces, with the end at step 4.
	/// </summary>
	void UpdateQueenElizabeth2()
	{
		switch(step)
		{
		case 0:
			str = "海を超え、香港の地でも\n"
					+"この馬は底知れない強さを私たちに見せてくれました！";
			charactor = "common_message_face_1_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			str = "オーナー、おめでとうございます！";
			charactor = "common_message_face_0_0";
			string[] str1 = {str};
			setComment(str1, commentPosition, charactor, null);
			step ++;
			break;
		case 3:
			break;
		case 4:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	/// <summary>
	/// Three messages, with the end at step 6.
	/// </summary>
	void UpdateKGVIQES()
	{
		switch(step)
		{
		case 0:
			str = "オーナーおめでとうございます！\n"
					+"この伝統あるレースの優勝馬に関わることが出来て誇りに思います！";
			charactor = "common_message_face_2_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			str = "競馬発祥の地で勝利できるなんて、\n本当にうれしいです！\n"
				+"調教師として冥利に尽きます！";
			charactor = "common_message_face_1_0";
			string[] str1 = {str};
			setComment(str1, commentPosition, charactor, null);
			step ++;
			break;
		case 3:
			break;
		case 4:
			str = "オーナー、おめでとうございます！\n"
					+"世界中の競馬関係者が\n"
					+"オーナーに注目していますよ！";
			charactor = "common_message_face_0_0";
			string[] str2 = {str};
			setComment(str2, commentPosition, charactor, null);
			step ++;
			break;
		case 5:
			break;
		case 6:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
	/// <summary>
	/// Three messages ending at step 6. The second and third texts match UpdateKGVIQES, and only
	/// the first differs.
	/// </summary>
	void UpdateInvestecDerby()
	{
		switch (step) {
		case 0:
			str = "オーナーおめでとうございます！\n"
				+"世界最高の三歳馬に関わることが出来て誇りに思います！";
			charactor = "common_message_face_2_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			str = "競馬発祥の地で勝利できるなんて、\n本当にうれしいです！\n"
				+"調教師として冥利に尽きます！";
			charactor = "common_message_face_1_0";
			string[] str1 = {str};
			setComment(str1, commentPosition, charactor, null);
			step ++;
			break;
		case 3:
			break;
		case 4:
			str = "オーナー、おめでとうございます！\n"
				+"世界中の競馬関係者が\n"
				+"オーナーに注目していますよ！";
			charactor = "common_message_face_0_0";
			string[] str2 = {str};
			setComment(str2, commentPosition, charactor, null);
			step ++;
			break;
		case 5:
			break;
		case 6:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}

	/// <summary>
	/// Three messages, with the end at step 6.
	/// </summary>
	void UpdatePegasusWorldCup()
	{
		switch (step) {
		case 0:
			str = "オーナー、ペガサスWCの優勝おめでとうございます！";
			charactor = "common_message_face_2_0";
			string[] str0 = { str };
			setComment(str0, commentPosition, charactor, null);
			step++;
			break;
		case 1:
			break;
		case 2:
			str = "この馬がアメリカのダートレースで通用することをしっかりと見せつけることができました！";
			charactor = "common_message_face_1_0";
			string[] str1 = { str };
			setComment(str1, commentPosition, charactor, null);
			step++;
			break;
		case 3:
			break;
		case 4:
			str = "おめでとうございます！\nオーナーはこれからもっと注目される存在になりますね♪";
			charactor = "common_message_face_0_0";
			string[] str2 = { str };
			setComment(str2, commentPosition, charactor, null);
			step++;
			break;
		case 5:
			break;
		case 6:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}

	/// <summary>
	/// Three messages, with the end at step 6, in the same layout as UpdatePegasusWorldCup.
	/// </summary>
	void UpdatePegasusWorldCupTurf()
	{
		switch (step) {
		case 0:
			str = "オーナー、ペガサスWCターフの優勝おめでとうございます！";
			charactor = "common_message_face_2_0";
			string[] str0 = { str };
			setComment(str0, commentPosition, charactor, null);
			step++;
			break;
		case 1:
			break;
		case 2:
			str = "調整の難しいレースでしたが、実力をしっかり出し切ってくれました！";
			charactor = "common_message_face_1_0";
			string[] str1 = { str };
			setComment(str1, commentPosition, charactor, null);
			step++;
			break;
		case 3:
			break;
		case 4:
			str = "おめでとうございます！これから創られていくレースの歴史にしっかりとオーナーの名前が刻まれましたよ！";
			charactor = "common_message_face_0_0";
			string[] str2 = { str };
			setComment(str2, commentPosition, charactor, null);
			step++;
			break;
		case 5:
			break;
		case 6:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}

	/// <summary>
	/// One message and the end at step 2. It is used for ids 30114 and 30115.
	/// </summary>
	void UpdateDefaultWin()
	{
		switch(step)
		{
		case 0:
			str = "慣れない海外でも、この馬の強さを\n"
					+ "存分に発揮してくれました！\n"
					+ "オーナー、おめでとうございます！";
			charactor = "common_message_face_1_0";
			string[] str0 = {str};
			setComment(str0, commentPosition, charactor, null);
			step ++;
			break;
		case 1:
			break;
		case 2:
			anchorUp.SendMessage("raceWinCommentEnd");
			Destroy(gameObject);
			break;
		}
	}
}
