/*
 * Loads a text resource in which each row holds one attribute for every horse, and turns it into
 * an XML string of horse statuses. setHorseData splits the resource into rows on '\n' and each row
 * into values on ',', storing row k in the k-th array field. getStatusXml reloads the data on
 * every call, then emits one horseStatus element per horse for columns 1 to HORSE_AMOUNT. Column 0
 * is never read. All horses are given the track values from column 1.
 */
using UnityEngine;

public class LoadHorseStatus{
	private TextAsset data_tsv; // CSVファイル
	private string[] tsv_lines; // CSVファイルの行データを格納する配列
	/// <summary>
	/// Each array is one row of the resource, indexed by column. Index i holds the value for the
	/// i-th horse that getStatusXml writes.
	/// </summary>
	private string[] horseName, number, speed, accelerate, stamina, distance, temperament, spirit, gate, fr, stalker, sotp, offer, bestWeight, goodDistance, dirt, badTrack, smallTurningCircle, clockwise, antiClockwise, slope, nowWeight, condition, tired, bearWeight, runningStyle, trackCondition, trackDirt, trackSmallTurning, trackDirection, trackSlope;

	public LoadHorseStatus() {
	}

	/// <summary>
	/// Needs the resource to have at least 31 rows, or the indexing below throws. If the resource
	/// is missing or is not a TextAsset, data_tsv is null and the Split call throws.
	/// </summary>
	public void setHorseData(){
		data_tsv = Resources.Load("debug/horse_data") as TextAsset; // Resources/debugフォルダ内の「horse_data」を読み込みまーす
		// A trailing newline in the file only adds an empty last row, which is never read.
		tsv_lines = data_tsv.text.Split('\n'); // 一行（一列）づつ配列に入れる
		string[] _tsv;
		// The row order is fixed: row 0 goes to horseName and so on down to row 30 for trackSlope.
		// Reordering rows in the file swaps which field gets which values.
		_tsv = tsv_lines[0].Split(',');horseName = _tsv;
		_tsv = tsv_lines[1].Split(',');number = _tsv;
		_tsv = tsv_lines[2].Split(',');speed = _tsv;
		_tsv = tsv_lines[3].Split(',');accelerate = _tsv;
		_tsv = tsv_lines[4].Split(',');stamina = _tsv;
		_tsv = tsv_lines[5].Split(',');distance = _tsv;
		_tsv = tsv_lines[6].Split(',');temperament = _tsv;
		_tsv = tsv_lines[7].Split(',');spirit = _tsv;
		_tsv = tsv_lines[8].Split(',');gate = _tsv;
		_tsv = tsv_lines[9].Split(',');fr = _tsv;
		_tsv = tsv_lines[10].Split(',');stalker = _tsv;
		_tsv = tsv_lines[11].Split(',');sotp = _tsv;
		_tsv = tsv_lines[12].Split(',');offer = _tsv;
		_tsv = tsv_lines[13].Split(',');bestWeight = _tsv;
		_tsv = tsv_lines[14].Split(',');goodDistance = _tsv;
		_tsv = tsv_lines[15].Split(',');dirt = _tsv;
		_tsv = tsv_lines[16].Split(',');badTrack = _tsv;
		_tsv = tsv_lines[17].Split(',');smallTurningCircle = _tsv;
		_tsv = tsv_lines[18].Split(',');clockwise = _tsv;
		_tsv = tsv_lines[19].Split(',');antiClockwise = _tsv;
		_tsv = tsv_lines[20].Split(',');slope = _tsv;
		_tsv = tsv_lines[21].Split(',');nowWeight = _tsv;
		_tsv = tsv_lines[22].Split(',');condition = _tsv;
		_tsv = tsv_lines[23].Split(',');tired = _tsv;
		_tsv = tsv_lines[24].Split(',');bearWeight = _tsv;
		_tsv = tsv_lines[25].Split(',');runningStyle = _tsv;
		_tsv = tsv_lines[26].Split(',');trackCondition = _tsv;
		_tsv = tsv_lines[27].Split(',');trackDirt = _tsv;
		_tsv = tsv_lines[28].Split(',');trackSmallTurning = _tsv;
		_tsv = tsv_lines[29].Split(',');trackDirection = _tsv;
		_tsv = tsv_lines[30].Split(',');trackSlope = _tsv;
	}

	/// <summary>
	/// Calls setHorseData first, so the resource is re-read and all arrays are replaced on each
	/// call.
	/// </summary>
	public string getStatusXml(){
		setHorseData();
		string returnXmlText = "<root>";
		// Runs from 1 to HORSE_AMOUNT inclusive, so each row needs at least HORSE_AMOUNT+1 values.
		// For example, HORSE_AMOUNT 3 reads columns 1, 2 and 3.
		for(int i=1; i<RaceUtility.HORSE_AMOUNT+1; i++){
			returnXmlText += "<horseStatus>";
			// Values are concatenated as they stand, with no escaping.
			returnXmlText += "<horseName>"+horseName[i]+"</horseName>";
			returnXmlText += "<number>"+number[i]+"</number>";
			returnXmlText += "<speed>"+speed[i]+"</speed>";
			returnXmlText += "<accelerate>"+accelerate[i]+"</accelerate>";
			returnXmlText += "<stamina>"+stamina[i]+"</stamina>";
			returnXmlText += "<distance>"+distance[i]+"</distance>";
			returnXmlText += "<temperament>"+temperament[i]+"</temperament>";
			returnXmlText += "<spirit>"+spirit[i]+"</spirit>";
			returnXmlText += "<gate>"+gate[i]+"</gate>";
			returnXmlText += "<fr>"+fr[i]+"</fr>";
			returnXmlText += "<stalker>"+stalker[i]+"</stalker>";
			returnXmlText += "<sotp>"+sotp[i]+"</sotp>";
			returnXmlText += "<offer>"+offer[i]+"</offer>";
			returnXmlText += "<bestWeight>"+bestWeight[i]+"</bestWeight>";
			returnXmlText += "<goodDistance>"+goodDistance[i]+"</goodDistance>";
			returnXmlText += "<dirt>"+dirt[i]+"</dirt>";
			returnXmlText += "<badTrack>"+badTrack[i]+"</badTrack>";
			returnXmlText += "<smallTurningCircle>"+smallTurningCircle[i]+"</smallTurningCircle>";
			returnXmlText += "<clockwise>"+clockwise[i]+"</clockwise>";
			returnXmlText += "<antiClockwise>"+antiClockwise[i]+"</antiClockwise>";
			returnXmlText += "<slope>"+slope[i]+"</slope>";
			returnXmlText += "<nowWeight>"+nowWeight[i]+"</nowWeight>";
			returnXmlText += "<condition>"+condition[i]+"</condition>";
			returnXmlText += "<tired>"+tired[i]+"</tired>";
			returnXmlText += "<bearWeight>"+bearWeight[i]+"</bearWeight>";
			returnXmlText += "<runningStyle>"+runningStyle[i]+"</runningStyle>";
			// These five track fields always read column 1, so every horse gets the same track
			// values.
			returnXmlText += "<trackCondition>"+trackCondition[1]+"</trackCondition>";
			returnXmlText += "<trackDirt>"+trackDirt[1]+"</trackDirt>";
			returnXmlText += "<trackSmallTurning>"+trackSmallTurning[1]+"</trackSmallTurning>";
			returnXmlText += "<trackDirection>"+trackDirection[1]+"</trackDirection>";
			returnXmlText += "<trackSlope>"+trackSlope[1]+"</trackSlope>";
			returnXmlText += "</horseStatus>";
		}
		returnXmlText += "</root>";
		return returnXmlText;
	}
}
