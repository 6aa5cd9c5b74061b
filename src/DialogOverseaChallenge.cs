/*
 * Plays a short, fixed series of speech-bubble messages that urge the owner to enter a horse in an
 * overseas race, then removes itself. Show supplies the layer and a Hashtable with race_id,
 * race_count and horse_name, and turns on playFlag. Update then routes each frame by raceCount
 * (zero means a first challenge) and raceId to one handler. Each handler is a step machine: an
 * even step opens a Comment and moves step to the next odd number, the odd step waits, and
 * callBackNext, called back by the Comment, bumps step to the next even case. The last even step
 * destroys the object, and OnDestroy asks for a home screen refresh.
 */
using System.Collections;
using UnityEngine;

public class DialogOverseaChallenge : MonoBehaviour
{
	private enum OverseaRace
	{
		ArcDeTriomphe,
		BreedersCupClassic,

		Max	// これは必ず末尾に
	}

	/// <summary>
	/// Text of the message being shown; it is rebuilt right before each setComment call.
	/// </summary>
	private string str;
	/// <summary>
	/// Position in the active handler's step machine. Handlers raise it on even steps and
	/// callBackNext raises it on odd ones, so it only grows; it is never reset, so one instance
	/// plays one sequence.
	/// </summary>
	private int step;
	/// <summary>
	/// Counts finished messages alongside step; it is raised together with step in callBackNext.
	/// </summary>
	private int commentIndex;
	/// <summary>
	/// Parsed from race_count in Show; zero selects the longer first-challenge sequences and any
	/// other value selects the shorter repeat ones.
	/// </summary>
	private int raceCount;
	/// <summary>
	/// Parsed from race_id in Show; picks both the handler and the display name returned by
	/// getRaceName.
	/// </summary>
	private int raceId;
	/// <summary>
	/// Stays false until Show runs, so Update does nothing before the race data arrives.
	/// </summary>
	private bool playFlag;
	/// <summary>
	/// The Hashtable passed to Show; handlers read horse_name from it with a string cast.
	/// </summary>
	private Hashtable raceInfo;
	private GameObject commentObj;
	/// <summary>
	/// Layer passed to Show; setComment uses it as the parent whenever no parent is given.
	/// </summary>
	private GameObject anchorUp;
	private Comment comment;
	/// <summary>
	/// Fixed local position of every comment, set in Start; its z value is also handed to
	/// Comment.start.
	/// </summary>
	private Vector3 commentPosition;

	private struct DialogTable
	{
		public string face;
		public string comment;
		public DialogTable( string f, string c )
		{
			face = f;
			comment = c;
		}
	}

	/// <summary>
	/// Start reads raceId, so Show has to be called before Start runs, normally right after the
	/// component is created; otherwise the check runs on the default value 0.
	/// </summary>
	private void Start()
	{
		commentPosition = new Vector3( 0, 700f, -150f );

		if( !RaceUtility.isOverseaRace( raceId ) )
		{
			Destroy( gameObject );
		}
	}

	private void OnDestroy()
	{
		// 海外遠征レースのダイアログ表示はオーナー画面やホーム画面への遷移しかないので、
		// ホーム画面の更新フラグだけ設定する
		DataManager dataMgr = SingletonMonoBehaviour<DataManager>.Instance;
		// Reached on every exit path, including the immediate destroy for an unknown raceId or for
		// a race that fails the isOverseaRace check in Start.
		dataMgr.appInfo.homeUpdateFlag = true;
	}

	private void Update()
	{
		if( !playFlag )
		{
			return;
		}

		// Example: race_count "0" gives raceCount 0 and the long first-challenge sequence;
		// race_count "2" gives the repeat sequence.
		if( raceCount == 0 )
		{
			// 初回挑戦
			UpdateFirstTime();
		}
		else
		{
			// 二回目以降
			UpdateNotFirstTime();
		}
	}

	/// <summary>
	/// Creates a Comment under parent (anchorUp when none is given), places it at pos and registers
	/// callBackNext on this object as its completion callback. That callback is what moves a
	/// handler off its waiting step, so a Comment that never calls back leaves the dialog waiting
	/// on an odd step.
	/// </summary>
	private void setComment( string[] strList, Vector3 pos, string character, Transform parent=null )
	{
		if( parent == null )
		{
			parent = anchorUp.transform;
		}
		commentObj = Comment.start( parent.gameObject, pos.z, strList, character, true );

		// Comment.start receives only the z value, so the full local position is applied
		// afterwards.
		commentObj.transform.localPosition = pos;

		comment = commentObj.GetComponent<Comment>();
		comment.setCallBack( gameObject, "callBackNext" );
	}

	/// <summary>
	/// Maps raceId to a first-challenge handler. Several IDs share one handler, and an ID not
	/// listed destroys the dialog at once without showing anything.
	/// </summary>
	private void UpdateFirstTime()
	{
		switch( raceId )
		{
		case 30100:
			UpdateTriompheFirstTime();
			break;
		case 30103:
			UpdateBreedersCupClassicFirstTime();
			break;
		// Both IDs play the Dubai World Cup sequence.
		case 30101:
		case 30109:
			UpdateDubaiWorldCupFirstTime();
			break;
		case 30110:
			UpdateDubaiTurfFirstTime();
			break;
		case 30111:
			UpdateDubaiSheemaFirstTime();
			break;
		// These races share one generic sequence that fetches each race's display name from
		// getRaceName.
		case 30104:
		case 30105:
		case 30106:
		case 30107:
		case 30112:
		case 30114:
		case 30115:
			UpdateDefaultOverseaFirstTime();
			break;
		case 30108:
			UpdateKGVIQESFirstTime();
			break;
		case 30113:
			UpdateInvestecDerbyFirstTime();
			break;
		case 30116:
			UpdatePegasusWorldCupFirstTime();
			break;
		case 30117:
			UpdatePegasusWorldCupTurfFirstTime();
			break;
		default:
			Destroy( gameObject );
			break;
		}
	}

	/// <summary>
	/// Same routing for repeat challenges, except that 30110 and 30111 share one handler here while
	/// they have separate first-challenge handlers.
	/// </summary>
	private void UpdateNotFirstTime()
	{
		switch( raceId )
		{
		case 30100:
			UpdateTriompheNotFirstTime();
			break;
		case 30103:
			UpdateBreedersCupClassicNotFirstTime();
			break;
		case 30101:
		case 30109:
			UpdateDubaiWorldCupNotFirstTime();
			break;
		case 30110:
		case 30111:
			UpdateDubaiTurfAndSheemaNotFirstTime();
			break;
		case 30104:
		case 30105:
		case 30106:
		case 30107:
		case 30112:
		case 30114:
		case 30115:
			UpdateDefaultOverseaNotFirstTime();
			break;
		case 30108:
			UpdateKGVIQESNotFirstTime();
			break;
		case 30113:
			UpdateInvestecDerbyNotFirstTime();
			break;
		case 30116:
			UpdatePegasusWorldCupNotFirstTime();
			break;
		case 30117:
			UpdatePegasusWorldCupTurfNotFirstTime();
			break;
		default:
			Destroy( gameObject );
			break;
		}
	}

	// 凱旋門賞(初回挑戦)
	private void UpdateTriompheFirstTime()
	{
		// Example trace: step 0 shows the request and becomes 1. The comment's callback makes it
		// 2, which plays the sound, shows the horse message and becomes 3. The next callback makes
		// it 4, which shows the race description and becomes 5. The final callback gives 6, which
		// destroys the dialog.
		switch( step )
		{
		case 0:
			str = "…オーナー、お願いがあります。";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			string name = ( string )raceInfo["horse_name"];
			// The color tags show the horse name in green and switch back to white for the rest of
			// the line.
			str = "[00FF00]" + name + "[FFFFFF]を凱旋門賞に挑戦させてください！この馬ならきっと日本競馬界の悲願を達成してくれます！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 3:
			// コメント表示が終わるまで待つ
			break;
		case 4:
			str = "凱旋門賞はフランスで開催される世界最高峰のレースですよ！これを勝てば名実ともに世界一のオーナーです！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 5:
			// コメント表示が終わるまで待つ
			break;
		case 6:
			Destroy( gameObject );
			break;
		}
	}
	// 凱旋門賞(初回挑戦以外)
	private void UpdateTriompheNotFirstTime()
	{
		// Repeat challenges show a single message: step 0 shows it, step 1 waits for the callback,
		// and step 2 destroys the dialog.
		switch( step )
		{
		case 0:
			string name = ( string )raceInfo["horse_name"];
			str = "オーナー、[00FF00]" + name + "[FFFFFF]を凱旋門賞に挑戦させましょう！この馬ならきっとやってくれますよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			Destroy( gameObject );
			break;
		}
	}

	private void UpdateBreedersCupClassicFirstTime()
	{
		switch( step )
		{
		case 0:
			str = "…オーナー、お願いがあります。";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			string name = ( string )raceInfo["horse_name"];
			str = "[00FF00]" + name + "[FFFFFF]でブリーダーズカップクラシックに挑戦しましょう！この馬の強さに世界が驚くでしょう！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 3:
			// コメント表示が終わるまで待つ
			break;
		case 4:
			str = "BCクラシックはアメリカで開催されるダート界最高峰のレースです！優勝賞金はなんと5億Gですって！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 5:
			// コメント表示が終わるまで待つ
			break;
		case 6:
			Destroy( gameObject );
			break;
		}
	}

	private void UpdateBreedersCupClassicNotFirstTime()
	{
		switch( step )
		{
		case 0:
			string name = ( string )raceInfo["horse_name"];
			str = "オーナー、[00FF00]" + name + "[FFFFFF]をブリーダーズカップクラシックに挑戦させましょう！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			Destroy( gameObject );
			break;
		}
	}

	private void UpdateDubaiWorldCupFirstTime()
	{
		switch( step )
		{
		case 0:
			string name = ( string )raceInfo["horse_name"];
			str = "オーナー！なんとドバイから[00FF00]" + name + "[FFFFFF]に招待状が届きました！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			str = "ドバイワールドカップです！この馬が世界最強であることを証明する絶好のチャンスです！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 3:
			// コメント表示が終わるまで待つ
			break;
		case 4:
			str = "ドバイワールドカップは優勝賞金7億2千万Gのビッグレースですよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 5:
			// コメント表示が終わるまで待つ
			break;
		case 6:
			Destroy( gameObject );
			break;
		}
	}

	private void UpdateDubaiWorldCupNotFirstTime()
	{
		switch( step )
		{
		case 0:
			string name = ( string )raceInfo["horse_name"];
			str = "オーナー、ドバイから[00FF00]" + name + "[FFFFFF]に招待状が届きましたよ！ドバイワールドカップに出走させましょう！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			Destroy( gameObject );
			break;
		}
	}

	private void UpdateDubaiTurfFirstTime()
	{
		// Evaluated on every Update call, so the name is looked up again each frame while the
		// sequence waits on an odd step.
		string raceName = this.getRaceName( raceId );

		switch( step )
		{
		case 0:
			str = "…オーナー、お願いがあります。";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			string name = ( string )raceInfo["horse_name"];
			str = "[00FF00]" + name + "[FFFFFF]で" + raceName + "に挑戦しましょう！この馬なら世界のマイラーとも戦えるはずです！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 3:
			// コメント表示が終わるまで待つ
			break;
		case 4:
			str = raceName + "は日本の名馬達も勝利したことのあるレースですよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 5:
			// コメント表示が終わるまで待つ
			break;
		case 6:
			Destroy( gameObject );
			break;
		}
	}

	private void UpdateDubaiSheemaFirstTime()
	{
		string raceName = this.getRaceName( raceId );

		switch( step )
		{
		case 0:
			str = "…オーナー、お願いがあります。";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			string name = ( string )raceInfo["horse_name"];
			str = "[00FF00]" + name + "[FFFFFF]で" + raceName + "に挑戦しましょう！この馬ならきっとやってくれます！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 3:
			// コメント表示が終わるまで待つ
			break;
		case 4:
			str = raceName + "は世界でも屈指の芝レースですよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 5:
			// コメント表示が終わるまで待つ
			break;
		case 6:
			Destroy( gameObject );
			break;
		}
	}

	private void UpdateDubaiTurfAndSheemaNotFirstTime()
	{
		string raceName = this.getRaceName( raceId );

		switch( step )
		{
		case 0:
			// Unlike most repeat handlers, this one plays the appearance sound on its single
			// message.
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			string name = ( string )raceInfo["horse_name"];
			str = "オーナー、[00FF00]" + name + "[FFFFFF]を" + raceName + "へ挑戦させましょう！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			Destroy( gameObject );
			break;
		}
	}

	/// <summary>
	/// Entry point that hands the dialog its data and starts playback. race_count and race_id must
	/// be present as numeric strings, because int.Parse throws on null or non-numeric text and a
	/// non-string value fails the cast.
	/// </summary>
	public void Show( GameObject layer, Hashtable overseaRaceInfo )
	{
		raceInfo = overseaRaceInfo;
		playFlag = true;
		anchorUp = layer;

		raceCount = int.Parse( (string)overseaRaceInfo["race_count"] );
		raceId = int.Parse( (string)overseaRaceInfo["race_id"] );

		Debug.Log( "raceId=" + raceId + ",raceCount=" + raceCount );
	}

	// 一般海外遠征レース(初回挑戦)
	private void UpdateDefaultOverseaFirstTime()
	{
		// The race name comes from getRaceName, so the same text serves every race ID routed here.
		string raceName = this.getRaceName( raceId );

		switch( step )
		{
		case 0:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			string name = ( string )raceInfo["horse_name"];
			str = "オーナー、[00FF00]" + name + "[FFFFFF]に" + raceName + "への招待状が届きましたよ！是非出走させましょう。";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			Destroy( gameObject );
			break;
		}
	}

	// 一般海外遠征レース(初回挑戦以外)
	private void UpdateDefaultOverseaNotFirstTime()
	{
		// Repeat challenges for these races replay the first-challenge sequence, which is already
		// a single message.
		this.UpdateDefaultOverseaFirstTime();
	}

	// KGVI & QES(初回挑戦)
	private void UpdateKGVIQESFirstTime()
	{
		// Read on each frame before the switch. This sequence adds a third message pair, so it
		// runs to step 8 with four messages.
		string horseName = ( string )raceInfo["horse_name"];

		switch( step )
		{
		case 0:
			str = "…オーナー、お願いがあります。";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			str = "オーナー、[00FF00]" + horseName + "[FFFFFF]をKGVI&QESに挑戦させましょう！この馬ならきっとやってくれますよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 3:
			// コメント表示が終わるまで待つ
			break;
		case 4:
			str = "KGVI&QESは、競馬発祥の地イギリスで開催される格式と伝統のあるレースです！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 5:
			// コメント表示が終わるまで待つ
			break;
		// Step 6 adds the fourth message, and the destroy moves to step 8.
		case 6:
			str = "これを勝てば欧州にオーナーの名が轟きますよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 7:
			// コメント表示が終わるまで待つ
			break;
		case 8:
			Destroy( gameObject );
			break;
		}
	}

	// KGVI & QES(初回挑戦以外)
	private void UpdateKGVIQESNotFirstTime()
	{
		switch( step )
		{
		case 0:
			string horseName = ( string )raceInfo["horse_name"];
			str = "オーナー、[00FF00]" + horseName + "[FFFFFF]をKGVI&QESに挑戦させましょう！この馬ならきっとやってくれますよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			Destroy( gameObject );
			break;
		}
	}

	// 英ダービー(初回挑戦)
	private void UpdateInvestecDerbyFirstTime()
	{
		string horseName = ( string )raceInfo["horse_name"];

		switch( step )
		{
		case 0:
			str = "…オーナー、お願いがあります。";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			str = "オーナー、[00FF00]" + horseName + "[FFFFFF]を英ダービーに挑戦させましょう！この馬ならきっとやってくれますよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 3:
			// コメント表示が終わるまで待つ
			break;
		case 4:
			str = "英ダービーは、競馬発祥の地イギリスで開催される元祖「ダービー」です！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 5:
			// コメント表示が終わるまで待つ
			break;
		case 6:
			str = "これを勝てば世界にオーナーの名が轟きますよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 7:
			// コメント表示が終わるまで待つ
			break;
		case 8:
			Destroy( gameObject );
			break;
		}
	}

	// 英ダービー(初回挑戦以外)
	private void UpdateInvestecDerbyNotFirstTime()
	{
		switch( step )
		{
		case 0:
			string horseName = ( string )raceInfo["horse_name"];
			str = "オーナー、[00FF00]" + horseName + "[FFFFFF]を英ダービーに挑戦させましょう！この馬ならきっとやってくれますよ！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			Destroy( gameObject );
			break;
		}
	}

	// ペガWC(初回挑戦)
	private void UpdatePegasusWorldCupFirstTime()
	{
		string horseName = ( string )raceInfo["horse_name"];

		switch( step )
		{
		case 0:
			str = "…オーナー、お願いがあります。";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			str = "[00FF00]" + horseName + "[FFFFFF]をペガサスWCに挑戦させてください！\nきっと結果を残してくれるはずです！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 3:
			// コメント表示が終わるまで待つ
			break;
		case 4:
			str = "ペガサスWCはアメリカ・フロリダで行われるダートの実力馬たちが集う\n名物レースです!";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 5:
			// コメント表示が終わるまで待つ
			break;
		case 6:
			str = "これに勝てばアメリカ中にオーナーの名が知れ渡るでしょう！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 7:
			// コメント表示が終わるまで待つ
			break;
		case 8:
			Destroy( gameObject );
			break;
		}
	}

	// ペガWC(初回挑戦以外)
	private void UpdatePegasusWorldCupNotFirstTime()
	{
		switch( step )
		{
		case 0:
			string horseName = ( string )raceInfo["horse_name"];
			str = "オーナー、[00FF00]" + horseName + "[FFFFFF]をペガサスWCに挑戦させましょう！この馬ならきっと結果を残してくれます！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			Destroy( gameObject );
			break;
		}
	}

	// ペガWCターフ(初回挑戦)
	private void UpdatePegasusWorldCupTurfFirstTime()
	{
		// The horse name appears twice in this sequence, in the second message and in the fourth.
		string horseName = ( string )raceInfo["horse_name"];

		switch( step )
		{
		case 0:
			str = "…オーナー、お願いがあります。";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			SoundManager.playSe( SoundManager.SE.JOCKEY_APPEAR );
			str = "[00FF00]" + horseName + "[FFFFFF]ならペガサスWCターフでもやってくれるはずです！挑戦させてください！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 3:
			// コメント表示が終わるまで待つ
			break;
		case 4:
			str = "ペガサスWCターフは新設されたばかりの注目レースです！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 5:
			// コメント表示が終わるまで待つ
			break;
		case 6:
			str = "優勝すればオーナーと[00FF00]" + horseName + "[FFFFFF]の名が、このレースの歴史を創り上げていくことになるでしょう！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_0_0" );
			++step;
			break;
		case 7:
			// コメント表示が終わるまで待つ
			break;
		case 8:
			Destroy( gameObject );
			break;
		}
	}

	// ペガWCターフ(初回挑戦以外)
	private void UpdatePegasusWorldCupTurfNotFirstTime()
	{
		switch( step )
		{
		case 0:
			string horseName = ( string )raceInfo["horse_name"];
			str = "オーナー、[00FF00]" + horseName + "[FFFFFF]ならペガサスWCターフでもやってくれるはずです！挑戦させてください！";
			setComment( new string[]{ str }, commentPosition, "common_message_face_1_0" );
			++step;
			break;
		case 1:
			// コメント表示が終わるまで待つ
			break;
		case 2:
			Destroy( gameObject );
			break;
		}
	}


	// コメントを進めてもらう
	private void callBackNext()
	{
		// Called by the Comment registered in setComment when its text finishes. Moving step from
		// an odd waiting value to the next even one lets the next Update show the following
		// message or destroy the dialog.
		commentIndex++;
		step++;
	}

	/// <summary>
	/// Maps a race ID to its display name, and IDs not listed return string.Empty. 30101 and 30109
	/// share a name, the same pairing the dispatch uses.
	/// </summary>
	private string getRaceName( int raceId )
	{
		string raceName = string.Empty;
		switch( raceId )
		{
		case 30100:
			raceName = "凱旋門賞";
			break;
		case 30103:
			raceName = "ブリーダーズカップクラシック";
			break;
		case 30101:
		case 30109:
			raceName = "ドバイワールドカップ";
			break;
		case 30110:
			raceName = "ドバイターフ";
			break;
		case 30111:
			raceName = "ドバイシーマクラシック";
			break;
		case 30104:
			raceName = "香港スプリント";
			break;
		case 30105:
			raceName = "香港マイル";
			break;
		case 30106:
			raceName = "香港カップ";
			break;
		case 30107:
			raceName = "香港ヴァーズ";
			break;
		case 30112:
			raceName = "クイーンエリザベス2世C";
			break;
		case 30108:
			raceName = "KGVI & QES";
			break;
		case 30113:
			raceName = "英ダービー";
			break;
		case 30114:
			raceName = "英オークス";
			break;
		case 30115:
			raceName = "コロネーションカップ";
			break;
		case 30116:
			raceName = "ペガサスWC";
			break;
		case 30117:
			raceName = "ペガサスWCターフ";
			break;
		}

		return raceName;
	}
}
