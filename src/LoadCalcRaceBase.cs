/*
 * Loads a versioned, comma-separated text resource of race tuning numbers and writes them, in a
 * fixed order, into static fields and arrays of RaceUtility. getCalcRaceBaseXml splits the text
 * into one flat token list and walks it through getCountUpKeyCount, which hands out consecutive
 * indices from the shared keyCount cursor, so the value each statement reads depends on how many
 * tokens came before it. The numeric version string selects the layout: from REPAIR_VERSION on,
 * extra start-dash and spurt tables are read into the New arrays, and from 8 on, a further block
 * of spurt, start-dash and turf parameters follows. A static record of the last loaded version
 * makes a repeat call with the same string do nothing.
 */
using System;

public class LoadCalcRaceBase {
	/// <summary>
	/// Set on each load to the token count of the file; getCountUpKeyCount never lets keyCount go
	/// past it.
	/// </summary>
	private int KEY_MAX;		// ファイル内のパラメータの最大数
	/// <summary>
	/// Versions at or above this number point addStartDashLength, startDashRunningStyleVal, plusM
	/// and the spurt tables at their New arrays, and these versions read more tokens than older
	/// ones.
	/// </summary>
	private readonly int REPAIR_VERSION = 7;	// 不具合修正後のパラメータを使うバージョン

	/// <summary>
	/// Static, so it is shared by every instance. It is compared by plain string equality, so "7"
	/// and "07" count as different versions and each triggers a full load.
	/// </summary>
	private static string readVersion = string.Empty;	// 2重に読まないようにする為のキャッシュ

	public float test;

	private UnityEngine.TextAsset textAsset;	// 読み込んだテキストファイル
	private string[] csvParameters;				// カンマ区切りのパラメータ
	/// <summary>
	/// Equals the index the next read will return, until it is pinned at KEY_MAX.
	/// </summary>
	private int keyCount;						// パラメータの読み込み位置

	public LoadCalcRaceBase() {
	}

	// テキストファイル読み込み処理
	public void getCalcRaceBaseXml(string calcRaceBaseVersionNum)	{
		// 前回読み込んだときのバージョンと同じ場合は2重に読まないようにして処理終了
		if(readVersion == calcRaceBaseVersionNum){
			// Returning early leaves every RaceUtility value exactly as the earlier load set it.
			UnityEngine.Debug.Log("LoadCalcRaceBase getCalcRaceBaseXml : Already same version. " + calcRaceBaseVersionNum);
			return;
		}
		// This string is parsed with int.Parse at each version check below, so it must be a plain
		// integer such as "7". Otherwise a FormatException is thrown partway through the load.
		readVersion = calcRaceBaseVersionNum;
		
		// The invariant culture makes Single.Parse accept "." as the decimal separator whatever
		// the device locale is. Under a locale that uses a comma, a token such as "0.85" would not
		// parse as intended.
		System.Globalization.CultureInfo prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
		System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		try {
		// The cursor must restart at 0 because the same instance can load several versions in
		// turn.
		keyCount = 0;			// keyCountをリセット

		// The Resources.Load path is relative to a Resources folder and has no file extension.
		string filePath = "raceDefineText/calcRaceBase_" + calcRaceBaseVersionNum;

		// 指定されたバージョンのテキストファイルがない場合はnewを読む
		textAsset = UnityEngine.Resources.Load(filePath) as UnityEngine.TextAsset;
		// When no asset exists for this version, the shared fallback file is loaded. The version
		// number still drives the layout checks below, so the fallback must hold the token layout
		// that this number expects.
		if(textAsset == null){
			textAsset = UnityEngine.Resources.Load("raceDefineText/calcRaceBase_new") as UnityEngine.TextAsset;
		}

		// Removing every double quote lets quoted values, such as "12", parse as plain numbers.
		string replaceText = textAsset.text.Replace("\"", string.Empty);	// 保険もこめて、カンマで分ける前にダブルクォートを消しておく
		// Only commas separate tokens, so values must be comma-separated even across line breaks.
		// A token such as "\r\n12" still parses, because the default Int32 and Single parse styles
		// allow leading and trailing white space, including CR and LF.
		csvParameters = replaceText.Split(new char[]{','});	// 読み込んだテキストファイルを','毎に区切り配列に格納する
		
		// An empty text yields one empty token, so KEY_MAX is 1 and the first Parse throws a
		// FormatException.
		KEY_MAX = csvParameters.Length;

		// スタミナ減少率指数式（体重期待値に対する差）
		for(int i=0; i < RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn.Length; i++){
			// Each loop fills its whole RaceUtility array in index order, so it consumes exactly
			// that array's length in tokens. The file must list the blocks in exactly this order:
			// one missing or extra value shifts every field read after it.
			RaceUtility.calcStaminaReductionByDeviationFromBestWeightReturn[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 速度低下率指数式（体重期待値に対する差）
		for(int i=0; i < RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn.Length; i++){
			RaceUtility.calcMinusSpeedReductionByDeviationFromBestWeightReturn[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// スピード加算式（体重期待値に対する差）
		for(int i=0; i < RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn.Length; i++){
			RaceUtility.calcSpeedReductionByDeviationFromBestWeightReturn[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 適正距離
		for(int i=0; i < RaceUtility.goodDistance.Length; i++){
			RaceUtility.goodDistance[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// スタミナ減少率指数式（適正距離に対する差）
		for(int i=0; i < RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn.Length; i++){
			// From here on the tables are floats. A decimal token such as "1.5" is accepted here
			// but would throw in the Int32.Parse tables above.
			RaceUtility.calcPlusStaminaReductionByDeviationFromGoodDistanceReturn[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// スピード減少率指数式（適正距離に対する差）
		for(int i=0; i < RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn.Length; i++){
			RaceUtility.calcPlusSpeedReductionByDeviationFromGoodDistanceReturn[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// スタミナ減少率指数式（適正距離に対する差）
		for(int i=0; i < RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn.Length; i++){
			RaceUtility.calcMinusStaminaReductionByDeviationFromGoodDistanceReturn[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// スピード減少率指数式（適正距離に対する差）
		for(int i=0; i < RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn.Length; i++){
			RaceUtility.calcMinusSpeedReductionByDeviationFromGoodDistanceReturn[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// ダート
		for(int i=0; i < RaceUtility.dirtRate.Length; i++){
			// Dirt, turf and new track rates are three separate blocks, read in that order.
			RaceUtility.dirtRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 芝
		for(int i=0; i < RaceUtility.noDirtRate.Length; i++){
			RaceUtility.noDirtRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 新規馬場
		for(int i=0; i < RaceUtility.allWeatherRate.Length; i++){
			RaceUtility.allWeatherRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 脚質別コースベース
		for(int i=0; i < RaceUtility.minusTrack.GetLength(0); i++){
			for(int j=0; j < RaceUtility.minusTrack.GetLength(1); j++){
				// Row 0 is forced to 0 and reads no token, so the file holds values only for rows
				// 1 and above. For example, a 3x4 table consumes 8 tokens, read row by row.
				RaceUtility.minusTrack[i,j] = (i == 0) ? 0 : Single.Parse(csvParameters[getCountUpKeyCount()]);
			}
		}
		// 脚質別コースベースダート
		for(int i=0; i < RaceUtility.minusTrackDirt.GetLength(0); i++){
			for(int j=0; j < RaceUtility.minusTrackDirt.GetLength(1); j++){
				// Unlike the other two course tables, row 1 is the one zeroed here, so tokens fill
				// row 0 and then rows 2 and above.
				RaceUtility.minusTrackDirt[i,j] = (i == 1) ? 0 : Single.Parse(csvParameters[getCountUpKeyCount()]);
			}
		}
		// 脚質別コースベース新規馬場
		for(int i=0; i < RaceUtility.minusTrackAllWeather.GetLength(0); i++){
			for(int j=0; j < RaceUtility.minusTrackAllWeather.GetLength(1); j++){
				// As with minusTrack, row 0 is zeroed and tokens start at row 1.
				RaceUtility.minusTrackAllWeather[i,j] = (i == 0) ? 0 : Single.Parse(csvParameters[getCountUpKeyCount()]);
			}
		}
		// 小回り補正
		for(int i=0; i < RaceUtility.smallTurningRate.Length; i++){
			RaceUtility.smallTurningRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 小回り速度補正
		for(int i=0; i < RaceUtility.smallTurningSpeedRate.Length; i++){
			RaceUtility.smallTurningSpeedRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 時計回り補正
		for(int i=0; i < RaceUtility.clockwiseRate.Length; i++){
			RaceUtility.clockwiseRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 時計回り速度補正
		for(int i=0; i < RaceUtility.clockwiseSpeedRate.Length; i++){
			RaceUtility.clockwiseSpeedRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 反時計回り補正
		for(int i=0; i < RaceUtility.antiClockwiseRate.Length; i++){
			RaceUtility.antiClockwiseRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 反時計回り速度補正
		for(int i=0; i < RaceUtility.antiClockwiseSpeedRate.Length; i++){
			RaceUtility.antiClockwiseSpeedRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 坂
		for(int i=0; i < RaceUtility.slopeRate.Length; i++){
			RaceUtility.slopeRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 馬場状態下手得意補正（走速度）1～10
		for(int i=0; i < RaceUtility.conditionSpeedRate.Length; i++){
			RaceUtility.conditionSpeedRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 馬場状態下手得意補正（消費スタミナ）1～10
		for(int i=0; i < RaceUtility.conditionStaminaRate.Length; i++){
			RaceUtility.conditionStaminaRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 疲労から差っ引くスピードを算出
		for(int i=0; i < RaceUtility.calcSpeedReductionByTiredParamterReturn.Length; i++){
			RaceUtility.calcSpeedReductionByTiredParamterReturn[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 疲労から増えるスタミナ消費を算出
		for(int i=0; i < RaceUtility.calcStaminaReductionByTiredParamterReturn.Length; i++){
			RaceUtility.calcStaminaReductionByTiredParamterReturn[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 斤量で差っ引くスピード
		for(int i=0; i < RaceUtility.calcSpeedReductionByTBearWeightParamterReturn.Length; i++){
			RaceUtility.calcSpeedReductionByTBearWeightParamterReturn[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 斤量で増えるスタミナ消費
		for(int i=0; i < RaceUtility.calcStaminaReductionByTBearWeightParamterReturn.Length; i++){
			RaceUtility.calcStaminaReductionByTBearWeightParamterReturn[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// EXCITEMENTの補正値
		for(int i=0; i < RaceUtility.excitementBias.Length; i++){
			// excitementBias is parsed as integers, unlike the float blocks just before it.
			RaceUtility.excitementBias[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// superexcitementの基礎値
		int[] nomalSuperExcitementVal = new int[10];
		for(int i=0; i < nomalSuperExcitementVal.Length; i++){
			nomalSuperExcitementVal[i] = int.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// superexcitementの補正値
		int[] superExcitementCorrectionVal = new int[10];
		for(int i=0; i < superExcitementCorrectionVal.Length; i++){
			superExcitementCorrectionVal[i] = int.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// EXCITEMENT発生開始時のSUPEREXCITEMENTの絶対値		// type NO
		for(int i=0; i < RaceUtility.calcStartExitementNO.Length; i++){
			// The NO table copies the base values unchanged. It can hold at most 10 entries, since
			// index 10 would fall outside the local array.
			RaceUtility.calcStartExitementNO[i] = nomalSuperExcitementVal[i];
		}
		// EXCITEMENT発生開始時のSUPEREXCITEMENTの絶対値		// type EX
		for(int i=0; i < RaceUtility.calcStartExitementEX.Length; i++){
			// The EX table adds the correction to the base at each index, so a base of 50 with a
			// correction of 20 gives 70. The 10-entry limit applies here too.
			RaceUtility.calcStartExitementEX[i] = nomalSuperExcitementVal[i] + superExcitementCorrectionVal[i];
		}
		// EXCITEMENTの値
		RaceUtility.EXCITEMENT = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.HI_EXCITEMENT = Int32.Parse(csvParameters[getCountUpKeyCount()]);

		// ゲート時間
		for(int i=0; i < RaceUtility.gateTime.GetLength(0); i++){
			for(int j=0; j < RaceUtility.gateTime.GetLength(1); j++){
				// Two-dimensional tables are read row by row: every column of row 0, then every
				// column of row 1, and so on.
				RaceUtility.gateTime[i,j] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
		}

		// スタミナ減少率（スピード1ポイントあたり）スタート
		RaceUtility.STAMINA_LOSS_START_NUM = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// ダッシュによるスピード加算速度
		RaceUtility.getStartDashAccelerateTimeFRBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashAccelerateTimeSTALKERBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashAccelerateTimeSOTPBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashAccelerateTimeOFFERBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// ダッシュによるスピード加算速度の分母
		RaceUtility.getStartDashAccelerateTimeFRDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashAccelerateTimeSTALKERDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashAccelerateTimeSOTPDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashAccelerateTimeOFFERDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// ダッシュによるスピード減少速度
		RaceUtility.getStartDashDecelerationTimeFRBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashDecelerationTimeSTALKERBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashDecelerationTimeSOTPBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashDecelerationTimeOFFERBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// ダッシュによるスピード減少速度の分母
		RaceUtility.getStartDashDecelerationTimeFRDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashDecelerationTimeSTALKERDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashDecelerationTimeSOTPDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashDecelerationTimeOFFERDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// 序盤最大スピード
		RaceUtility.getStartDashMaxSpeedBase = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getStartDashMaxSpeedDenominator = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		// 序盤最初の加速距離
		RaceUtility.START_DASH_BASE_DISTANCE_FR = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.START_DASH_BASE_DISTANCE_STALKER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.START_DASH_BASE_DISTANCE_SOTP = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.START_DASH_BASE_DISTANCE_OFFER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// 序盤 ゲートが遠くなる距離
		if(REPAIR_VERSION <= int.Parse(readVersion)){
			// 不具合修正後の設定値を読む
			RaceUtility.addStartDashLength = RaceUtility.addStartDashLengthNew;
			// The static field is pointed at the New array, so this loop fills that array and
			// later readers of addStartDashLength see its values. Version strings such as "7" or
			// "12" take this branch.
			for(int i=0; i < RaceUtility.addStartDashLength.Length; i++){
				RaceUtility.addStartDashLength[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
			// 序盤 距離適性による補正
			RaceUtility.startDashRunningStyleVal = RaceUtility.startDashRunningStyleValNew;
			for(int i=0; i < RaceUtility.startDashRunningStyleVal.Length; i++){
				// startDashRunningStyleVal reads tokens only in this branch, so files for these
				// versions carry one more block than older ones.
				RaceUtility.startDashRunningStyleVal[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
			// 序盤 最初の加速距離の最大値
			RaceUtility.plusM = RaceUtility.plusMNew;
			for(int i=0; i < RaceUtility.plusM.GetLength(0); i++){
				for(int j=0; j < RaceUtility.plusM.GetLength(1); j++){
					// plusM is read row by row into the New array that it now points to.
					RaceUtility.plusM[i,j] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
				}
			}
		}else{
			// 不具合ありの過去の設定値を読む
			RaceUtility.addStartDashLength = RaceUtility.addStartDashLengthOld;
			// Older versions read addStartDashLength into the Old array.
			for(int i=0; i < RaceUtility.addStartDashLength.Length; i++){
				RaceUtility.addStartDashLength[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
			// 序盤 距離適性による補正
			RaceUtility.startDashRunningStyleVal = RaceUtility.startDashRunningStyleValOld;
			// 序盤 最初の加速距離の最大値
			RaceUtility.plusM = RaceUtility.plusMOld;
			// In this branch startDashRunningStyleVal is switched to its Old array but consumes no
			// tokens, so older files go straight from addStartDashLength to plusM. The Old array
			// keeps whatever values RaceUtility already gave it.
			for(int i=0; i < RaceUtility.plusM.GetLength(0); i++){
				for(int j=0; j < RaceUtility.plusM.GetLength(1); j++){
					RaceUtility.plusM[i,j] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
				}
			}
		}

		// 序盤 スタミナが無い時の走速度乗数
		RaceUtility.SPEED_NO_STAMINA_FR = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// The same four-style order is used for the early-race and late-race no-stamina
		// multipliers.
		RaceUtility.SPEED_NO_STAMINA_STALKER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.SPEED_NO_STAMINA_SOTP = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.SPEED_NO_STAMINA_OFFER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// 終盤 スタミナが無い時の走速度乗数
		RaceUtility.SPEED_NO_STAMINA_SPURT_FR = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.SPEED_NO_STAMINA_SPURT_STALKER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.SPEED_NO_STAMINA_SPURT_SOTP = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.SPEED_NO_STAMINA_SPURT_OFFER = Single.Parse(csvParameters[getCountUpKeyCount()]);

		// 中間競り合いでスピードを落とす基礎値
		RaceUtility.MIDDLE_SPEED_DEFICIT = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// 中間のエリア
		for(int i=0; i < RaceUtility.middleSpeedMeter.Length; i++){
			// middleSpeedMeter is one plain block, read before the per-style tables.
			RaceUtility.middleSpeedMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 脚質別の中間のエリア
		for(int i=0; i < RaceUtility.middleSpeedFrMeter.Length; i++){
			// Values are interleaved by index: for each i the file gives FR, STALKER, SOTP and
			// OFFER, so with length 2 the order is FR0, ST0, SO0, OF0, FR1 and so on. The loop
			// bound comes from the FR array, so the other three must be at least as long.
			RaceUtility.middleSpeedFrMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.middleSpeedStalkerMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.middleSpeedSotpMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.middleSpeedOfferMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// ダート
		for(int i=0; i < RaceUtility.middleSpeedDirtFrMeter.Length; i++){
			// The dirt tables use the same interleaved FR, STALKER, SOTP, OFFER order per index.
			RaceUtility.middleSpeedDirtFrMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.middleSpeedDirtStalkerMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.middleSpeedDirtSotpMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.middleSpeedDirtOfferMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 新規
		for(int i=0; i < RaceUtility.middleSpeedAwFrMeter.Length; i++){
			// The new track tables are interleaved the same way.
			RaceUtility.middleSpeedAwFrMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.middleSpeedAwStalkerMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.middleSpeedAwSotpMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.middleSpeedAwOfferMeter[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// スタミナの減り
		for(int i=0; i < RaceUtility.staminaLossMiddleNumFr.Length; i++){
			// The mid-race stamina loss tables are interleaved the same way.
			RaceUtility.staminaLossMiddleNumFr[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.staminaLossMiddleNumStalker[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.staminaLossMiddleNumSotp[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.staminaLossMiddleNumOffer[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}

		// 1M毎のスタミナの減り
		RaceUtility.STAMINA_LOSS_MIDDLE_METER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// 中間のexcitement時の速度とスタミナの減り
		RaceUtility.SPEED_EXCITEMENT_HI = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// High and low excitement each come as a speed value followed by a stamina value.
		RaceUtility.STAMINA_LOSS_MIDDLE_NUM_EXCITEMENT_HI = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.SPEED_EXCITEMENT_LOW = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.STAMINA_LOSS_MIDDLE_NUM_EXCITEMENT_LOW = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// パスが遅くなった場合　一回でも減速の場合の倍率
		RaceUtility.RATIO_OF_SPEED_TO_SLOW_IF_IT_TAKES_IT_ONCE = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// パスが遅くなった場合　複数回　　減速の場合の倍率
		RaceUtility.RATIO_OF_SPEED_TO_SLOW_IF_IT_TAKES_IT_MORE_THAN_ONCE = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// excitementの時間
		RaceUtility.TIME_EXCITEMENT = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		// EXCITEMENT_HI_EXCITEMENTになる値
		RaceUtility.EXCITEMENT_HI = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		// Each pair is read as the EXCITEMENT value first, then the HI_EXCITEMENT value.
		RaceUtility.HI_EXCITEMENT_HI = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		// EXCITEMENT_LOW_EXCITEMENTになる値
		RaceUtility.EXCITEMENT_LOW = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.HI_EXCITEMENT_LOW = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		// 上がる確率％1~10
		for(int i=0; i < RaceUtility.changeExcitementHi.Length; i++){
			// The rise table is read before the fall table.
			RaceUtility.changeExcitementHi[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 下がる確率％1~10
		for(int i=0; i < RaceUtility.changeExcitementLow.Length; i++){
			RaceUtility.changeExcitementLow[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 終盤のエキサイトメント
		RaceUtility.RATE_END_EXCITEMENT_HI = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		// Both late-race excitement rates are parsed as integers.
		RaceUtility.RATE_END_EXCITEMENT_LOW = Int32.Parse(csvParameters[getCountUpKeyCount()]);

		// スパート時のスタミナの減り方
		RaceUtility.STAMINA_LOSS_SPURT_NUM_FR = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// Spurt stamina loss follows the FR, STALKER, SOTP, OFFER order.
		RaceUtility.STAMINA_LOSS_SPURT_NUM_STALKER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.STAMINA_LOSS_SPURT_NUM_SOTP = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.STAMINA_LOSS_SPURT_NUM_OFFER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// スパートの最初の加速距離
		RaceUtility.SPURT_LENGTH_BASE_FR = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// Base spurt lengths follow the same four-style order.
		RaceUtility.SPURT_LENGTH_BASE_STALKER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.SPURT_LENGTH_BASE_SOTP = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.SPURT_LENGTH_BASE_OFFER = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// スパート 加算距離
		if(REPAIR_VERSION <= int.Parse(readVersion)){
			// 不具合修正後の設定値を読む
			RaceUtility.addSpurtLength = RaceUtility.addSpurtLengthNew;
			// This uses the same version switch as the start-dash tables: from REPAIR_VERSION on,
			// addSpurtLength, spurtRunningStyleVal and spurtLength point at their New arrays and
			// are filled from the file.
			for(int i=0; i < RaceUtility.addSpurtLength.Length; i++){
				RaceUtility.addSpurtLength[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
			// スパート 脚質による補正
			RaceUtility.spurtRunningStyleVal = RaceUtility.spurtRunningStyleValNew;
			for(int i=0; i < RaceUtility.spurtRunningStyleVal.Length; i++){
				// spurtRunningStyleVal consumes tokens only for these versions.
				RaceUtility.spurtRunningStyleVal[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
			// スパート 距離
			RaceUtility.spurtLength = RaceUtility.spurtLengthNew;
			for(int i=0; i < RaceUtility.spurtLength.GetLength(0); i++){
				for(int j=0; j < RaceUtility.spurtLength.GetLength(1); j++){
					// spurtLength is read row by row.
					RaceUtility.spurtLength[i,j] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
				}
			}
		}else{
			// 不具合ありの過去の設定値を読む
			RaceUtility.addSpurtLength = RaceUtility.addSpurtLengthOld;
			for(int i=0; i < RaceUtility.addSpurtLength.Length; i++){
				// Older versions fill the Old addSpurtLength array.
				RaceUtility.addSpurtLength[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
			// スパート 脚質による補正
			RaceUtility.spurtRunningStyleVal = RaceUtility.spurtRunningStyleValOld;
			// スパート 距離
			RaceUtility.spurtLength = RaceUtility.spurtLengthOld;
			// spurtRunningStyleVal was switched to its Old array without reading, so older files
			// go straight on to spurtLength here.
			for(int i=0; i < RaceUtility.spurtLength.GetLength(0); i++){
				for(int j=0; j < RaceUtility.spurtLength.GetLength(1); j++){
					RaceUtility.spurtLength[i,j] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
				}
			}
		}
		// スパートによるスピード加算速度
		RaceUtility.getSpurtAccelerateTimeFRBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// The spurt acceleration bases come first, then the denominators.
		RaceUtility.getSpurtAccelerateTimeSTALKERBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtAccelerateTimeSOTPBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtAccelerateTimeOFFERBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// スパートによるスピード加算速度の分母
		RaceUtility.getSpurtAccelerateTimeFRDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtAccelerateTimeSTALKERDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtAccelerateTimeSOTPDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtAccelerateTimeOFFERDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// スパートの最大スピード
		RaceUtility.getSpurtMaxSpeedBase = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// Spurt max speed is read as floats, while the start-dash max speed was read as integers.
		RaceUtility.getSpurtMaxSpeedDenominator = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// スパート詳細の加速距離
		RaceUtility.getSpurtSubAccelTimeFRBase = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		// The sub-acceleration values are integers: four bases, then four denominators.
		RaceUtility.getSpurtSubAccelTimeSTALKERBase = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtSubAccelTimeSOTPBase = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtSubAccelTimeOFFERBase = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtSubAccelTimeFRDenominator = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtSubAccelTimeSTALKERDenominator = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtSubAccelTimeSOTPDenominator = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		RaceUtility.getSpurtSubAccelTimeOFFERDenominator = Int32.Parse(csvParameters[getCountUpKeyCount()]);

		// バージョン8からspurtCompetitionElevatedLevelをspurtCompetitionElevatedLevelNewに変更
		if(int.Parse(readVersion) < 8){
			// Below version 8 the Old array is selected. Whichever array is chosen, it is then
			// filled from the file by the next loop.
			RaceUtility.spurtCompetitionElevatedLevel = RaceUtility.spurtCompetitionElevatedLevelOld;
		}else{
			RaceUtility.spurtCompetitionElevatedLevel = RaceUtility.spurtCompetitionElevatedLevelNew;
		}

		// 終盤競り合いによってスパート減速が起きる頻度 
		for(int i=0; i < RaceUtility.spurtCompetitionElevatedLevel.Length; i++){
			// This loop writes into whichever array was just selected.
			RaceUtility.spurtCompetitionElevatedLevel[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 終盤 競り合い時のスタミナ減少乗数
		RaceUtility.STAMINA_LOSS_COMPETITION_NUM = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// 終盤の競り合いでスパート減速の場合の減速開始距離
		RaceUtility.SPURT_COMPETITION_DECELERATION_TIME = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// ケガの確率
		// INJURYするスピードの閾値
		RaceUtility.SPEED_INJURY = Single.Parse(csvParameters[getCountUpKeyCount()]);
		//　軽傷の発生尺の長さ
		RaceUtility.INJURYLENGTH_1 = Single.Parse(csvParameters[getCountUpKeyCount()]);
		//　重傷の発生尺の長さ
		RaceUtility.INJURYLENGTH_2 = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// ケガの発生確率
		for(int i=0; i < RaceUtility.injuryRate.Length; i++){
			// injuryRate is read as floats, one entry per array index.
			RaceUtility.injuryRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		
		// ペース判定に関わるパラメータ
		// ペースを予測する値+ペースを手加減する値+得意なペースを目指す値 のテーブル
		for(int i=0; i < RaceUtility.paceRateStyle.GetLength(0); i++){
			for(int j=0; j < RaceUtility.paceRateStyle.GetLength(1); j++){
				// The pace tables are read row by row, in the order paceRateStyle,
				// paceBiasStartDash, paceBiasSpurt.
				RaceUtility.paceRateStyle[i,j] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
		}
		// 脚質別に加算されるペース値のテーブル
		for(int i=0; i < RaceUtility.paceBiasStartDash.GetLength(0); i++){
			for(int j=0; j < RaceUtility.paceBiasStartDash.GetLength(1); j++){
				RaceUtility.paceBiasStartDash[i,j] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
		}
		// 脚質別に加算されるスパート値のテーブル
		for(int i=0; i < RaceUtility.paceBiasSpurt.GetLength(0); i++){
			for(int j=0; j < RaceUtility.paceBiasSpurt.GetLength(1); j++){
				RaceUtility.paceBiasSpurt[i,j] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
			}
		}
		// 小回りのスパート加算値のテーブル(オンラインのみ)
		for(int i=0; i < RaceUtility.smallTurningSpurtBiasOnlineOnly.Length; i++){
			// Integer tables follow in this order: small-turn spurt bias, pace probability, then
			// the competition-spirit correction.
			RaceUtility.smallTurningSpurtBiasOnlineOnly[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// ペースが発生する確率のテーブル
		for(int i=0; i < RaceUtility.paceOccurrenceProbability.Length; i++){
			RaceUtility.paceOccurrenceProbability[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// やる気によるペース判定補正値
		for(int i=0; i < RaceUtility.paceCompetitionSpiritReducation.Length; i++){
			RaceUtility.paceCompetitionSpiritReducation[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// 終盤 気持ちが負けいた場合の走速度乗数
		RaceUtility.SPEED_NO_COMPETITION_SPIRIT_SPURT = Single.Parse(csvParameters[getCountUpKeyCount()]);
		// 気持ちが足りない場合
		RaceUtility.SPEED_CORRECTION_NO_COMPTITION_SPIRIT = Single.Parse(csvParameters[getCountUpKeyCount()]);

		// バージョン8未満はここまで
		if(int.Parse(readVersion) < 8){
			// Files for versions below 8 end here. The finally block still restores the culture,
			// and every field read after this point keeps its earlier value for these versions.
			return;
		}

		for(int i=0; i < RaceUtility.SUPER_SPURT_STAMINA_RANGE_SEPARATE_DISTANCE.Length; i++){		// SPURT CHANGE
			// Distance boundaries are read first, then the stamina ranges.
			RaceUtility.SUPER_SPURT_STAMINA_RANGE_SEPARATE_DISTANCE[i] = Int32.Parse(csvParameters[getCountUpKeyCount()]);
		}
		for(int i=0; i < RaceUtility.SUPER_SPURT_STAMINA_RANGE.GetLength(0); i++){					// SPURT CHANGE
			// Each row fills only columns 0 and 1, so the file gives two values per row.
			RaceUtility.SUPER_SPURT_STAMINA_RANGE[i,0] = Single.Parse(csvParameters[getCountUpKeyCount()]);
			RaceUtility.SUPER_SPURT_STAMINA_RANGE[i,1] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		// This is a single float, read between the stamina ranges and the start-dash control
		// points.
		RaceUtility.SUPER_SPURT_SPEED_BONUS_MAX_RATE = Single.Parse(csvParameters[getCountUpKeyCount()]);		// SPURT CHANGE
		// Integer division sets the number of control points: a table of length 30 gives 4
		// entries, so 4 tokens are read.
		float[] temp = new float[RaceUtility.startDashLengthBonusByGateAndTemperament.Length / 10 + 1];			// START DASH
		for(int i=0; i < temp.Length; i++){										// START DASH
			temp[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);		// START DASH
		}																		// START DASH
		for(int i=0; i < RaceUtility.startDashLengthBonusByGateAndTemperament.Length; i++){						// START DASH
			// Each run of 10 entries moves between two neighbouring control points with t from 0.1
			// to 1.0. So i=0 is 10% of the way from temp[0] to temp[1], i=9 equals temp[1], and
			// i=10 is 10% past temp[1]. temp[0] is never copied as is. temp[i/10+1] stays in range
			// only when the length is a multiple of 10: a length of 25 would index temp[3] of a
			// 3-element array.
			RaceUtility.startDashLengthBonusByGateAndTemperament[i] = UnityEngine.Mathf.Lerp(					// START DASH
				temp[i / 10], temp[i / 10 + 1], ((float)(i % 10 + 1) * 0.1f));									// START DASH
		}																										// START DASH

		// The straight-course spurt tables are read in the order middle, short, long.
		for(int i=0; i < RaceUtility.middleStraightSpurtBias.Length; i++){							// SPURT ADJUST
			RaceUtility.middleStraightSpurtBias[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		for(int i=0; i < RaceUtility.shortStraightSpurtBias.Length; i++){							// SPURT ADJUST
			RaceUtility.shortStraightSpurtBias[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		for(int i=0; i < RaceUtility.longStraightSupurtBias.Length; i++){							// SPURT ADJUST
			RaceUtility.longStraightSupurtBias[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}

		// 欧州馬場対応
		for(int i=0; i < RaceUtility.westernTurfSpeedRate.Length; i++){
			// The western turf speed table is read before the stamina table and is the last block
			// of the file.
			RaceUtility.westernTurfSpeedRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		for(int i=0; i < RaceUtility.westernTurfStaminaRate.Length; i++){
			RaceUtility.westernTurfStaminaRate[i] = Single.Parse(csvParameters[getCountUpKeyCount()]);
		}
		} finally {
			// The saved culture is restored on every exit path: normal end, the early return for
			// versions below 8, or any parse or index exception.
			System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
		}
	}

	// パラメータリストの次数を進める
	private int getCountUpKeyCount(){
		// The shared cursor is incremented and the previous position is returned, so calls give 0,
		// 1, 2 and so on. Once every token is used, the clamp pins keyCount at KEY_MAX and each
		// further call returns KEY_MAX-1, reusing the last token instead of throwing. With 3
		// tokens, calls return 0, 1, 2, 2, 2.
		keyCount++;
		if(keyCount > KEY_MAX){
			keyCount = KEY_MAX;
		}
		return keyCount-1;
	}
}
