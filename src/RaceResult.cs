/*
 * Builds a tab-separated text report with one line per horse in finishing order, then passes it to
 * saveTextFile. Each line shows the finish time as minutes and seconds, the margin behind the
 * previously listed horse from getMargin, and debug statistics floored to one decimal.
 */
using UnityEngine;

public class RaceResult : MonoBehaviour {
	
	/// <summary>
	/// rankNum holds indices into horses. The outer loop walks ranks 1 to HORSE_AMOUNT, and the
	/// inner loop finds the horses with that finishRank. A rank shared by two horses gives two
	/// lines, and a horse whose rank falls outside that range is left out. lastNum holds the horse
	/// index of the previous line; -1 means no line yet, so the first horse's margin is dashes.
	/// </summary>
	public void calcResult(RaceHorse[] horses, int[] rankNum){
		string resultString="";
		int lastNum = -1;
		
		// testing STATS {
		float spurtMaxUp = 108f;
		// } testing STATS
		
		for (int i=0; i<RaceUtility.HORSE_AMOUNT; i++) { 
			for (int j=0; j <RaceUtility.HORSE_AMOUNT; j++ ){
				if(horses[rankNum[j]].finishRank == i+1){
					// Floors the time to hundredths and splits it into minutes. For example,
					// 83.456 becomes 83.45, which is 1 minute, shown as 1分23.45秒.
					float resultTime = Mathf.Floor(horses[rankNum[j]].finishTime*100)/100;
					float resultMinute = Mathf.Floor(resultTime/60);
					float resultSecond = resultTime-(resultMinute*60);
					string margin = "----------";
					
					if(lastNum != -1){
						// Uses the unfloored finish times of this horse and the previously listed
						// horse.
						margin = getMargin(horses[rankNum[j]].finishTime-horses[lastNum].finishTime);
					}
					
					// Names are padded to 10 characters with full-width spaces. Horse numbers are
					// shown 1-based. Decimal figures are floored to one place before F1
					// formatting, so 12.37 shows as 12.3.
					resultString = resultString+horses[rankNum[j]].horseName.PadRight(10,'　')+"\t"+
									"番号 "+(horses[rankNum[j]].horseNumber+1)+"\t"+
									"順位 "+horses[rankNum[j]].finishRank+"\t"+
									"単勝人気 "+horses[rankNum[j]].popularityRank+"\t"+
									"倍率 "+(Mathf.Floor(horses[rankNum[j]].winOdds*10)*0.1f).ToString("F1")+"\t"+
									"脚質 "+horses[rankNum[j]].runningStyle+"\t"+
									"結果 "+resultMinute+"分"+resultSecond.ToString("F2")+"秒\t"+
									"着差 "+margin+"\t"+
									"★1000m "+(Mathf.Floor(horses[rankNum[j]].debugTimePass5F/30f*10)*0.1f).ToString("F1")+"\t"+
									"★3F "+(Mathf.Floor(horses[rankNum[j]].timeAt3F*10)*0.1f).ToString("F1")+"\t"+
									"★4F "+(Mathf.Floor(horses[rankNum[j]].timeAt4F*10)*0.1f).ToString("F1")+"\t"+
									"得意距離 "+(Mathf.Floor(RaceUtility.goodDistance[horses[rankNum[j]].debugGoodDistance]*10)*0.1f).ToString("F1")+"\t"+
									"初期スタミナ "+(Mathf.Floor(horses[rankNum[j]].calcStamina*10)*0.1f).ToString("F1")+"\t"+
									"残りスタミナ "+(Mathf.Floor(horses[rankNum[j]].debugNowStamina*10)*0.1f).ToString("F1")+"\t"+
									"どこでスタミナが切れたか "+(Mathf.Floor(horses[rankNum[j]].debugNoStaminaLength*10)*0.1f).ToString("F1")+"\t"+
									"スパート最高速度 "+(Mathf.Floor(horses[rankNum[j]].debugSpurtMaxSpeed*spurtMaxUp*10)*0.1f).ToString("F1")+"\t"+
									"スパート基本距離 "+(Mathf.Floor(horses[rankNum[j]].debugSpurtLengthBase*10)*0.1f).ToString("F1")+"\t"+
									"最高速でスパートした距離 "+(Mathf.Floor(horses[rankNum[j]].debugSpurtLength*10)*0.1f).ToString("F1")+"\t"+
									"競り合い追加速度 "+(Mathf.Floor(horses[rankNum[j]].spirit*spurtMaxUp*10)*0.1f).ToString("F1")+"\t"+
									"競り合いした時間(秒) "+(Mathf.Floor(horses[rankNum[j]].debugSeriaiSecond/30f*10)*0.1f).ToString("F1")+"\t"+
									"道中最高速度 "+(Mathf.Floor(horses[rankNum[j]].debugMiddleMaxSpeed*spurtMaxUp*10)*0.1f).ToString("F1")+"\t"+
									"入れ込み具合 "+horses[rankNum[j]].excitement+"\t"+
									"かかり回数 "+horses[rankNum[j]].kakariCount+"\n";
					
					// Set after each written line so the next horse's margin is measured against
					// this one.
					lastNum = rankNum[j];
				}
			}
		}
		
		saveTextFile(resultString);
	}
	
	public void saveTextFile(string text){
		
	}
	
	/// <summary>
	/// Tests the thresholds in ascending order and returns the first match. For example, 0.15 is
	/// above 0.10 and no more than 0.16, so it gives 1/2馬身. Zero or negative gaps give the first
	/// label.
	/// </summary>
	private string getMargin(float marginTime){
		if(marginTime <= 0.02f){
			return "ハナ差____";
		}else if(marginTime <= 0.04f){
			return "アタマ差__";
		}else if(marginTime <= 0.10f){
			return "クビ差____";
		}else if(marginTime <= 0.16f){
			return "1/2馬身___";
		}else if(marginTime <= 0.20f){
			return "3/4馬身___";
		}else if(marginTime <= 0.22f){
			return "1馬身_____";
		}else if(marginTime <= 0.28f){
			return "1　1/4馬身";
		}else if(marginTime <= 0.30f){
			return "1　1/2馬身";
		}else if(marginTime <= 0.32f){
			return "1　3/4馬身";
		}else if(marginTime <= 0.40f){
			return "2馬身_____";
		}else if(marginTime <= 0.50f){
			return "2　1/2馬身";
		}else if(marginTime <= 0.60f){
			return "3馬身_____";
		}else if(marginTime <= 0.70f){
			return "3　1/2馬身";
		}else if(marginTime <= 0.80f){
			return "4馬身_____";
		}else if(marginTime <= 0.90f){
			return "5馬身_____";
		}else if(marginTime <= 1.10f){
			return "6馬身_____";
		}else if(marginTime <= 1.20f){
			return "7馬身_____";
		}else if(marginTime <= 1.40f){
			return "8馬身_____";
		}else if(marginTime <= 1.50f){
			return "9馬身_____";
		}else if(marginTime <= 1.70f){
			return "10馬身_____";
		}else if(marginTime > 1.70f){
			return "大差______";
		}else{
			return "error";
		}
	}
}
