/*
 * Counts race time in frames and seconds, one frame per updateRaceTime call, and stamps horse
 * split and finish times from that count. resetTime zeroes the clock at the start. The set methods
 * record a frame stamp only while the horse's field is still zero, and setTimeFinish turns the
 * stamps into seconds and hands out finish ranks in call order.
 */
using UnityEngine;

public class RaceTime {
		
		private int _milliseconds;
		private int _seconds;
		private byte _FPS = 30;
		private byte _halfFPS = 15;
		private int rankingCount = 1;
		public RaceTime(){
		}
//-----------------------------------------
// 自前のメソッド
//-----------------------------------------
	public void updateRaceTime(){

		// milliseconds actually counts frames: it wraps to 0 at FPS and carries into seconds.
		milliseconds += 1;
		if(milliseconds >= FPS){
				milliseconds = 0;
				seconds += 1;
		}
	}
	//スターとで時間を初期化する
	public void resetTime(){
		milliseconds = 0;
		seconds = 0;
	}

	public void setTime3F(RaceHorse h){
			
			if(h.timeAt3F == 0f){
				// The stamp is a frame count, so 2 seconds and 15 frames gives 75. A stamp of
				// exactly 0 counts as unset and can be overwritten later.
				h.timeAt3F = seconds * 30 + milliseconds;
			}
	}
	public void setTime4F(RaceHorse h){
			
			if(h.timeAt4F == 0f){
				h.timeAt4F = seconds * 30 + milliseconds;
			}
	}
			
	public void setTimeFinish(RaceHorse h){
		
		float observationTime = seconds * 30 + milliseconds;
		
		
		if(h.finishTime == 0f){
			// A finish at 315 frames with a 4F stamp of 165 gives (315-165)/30 = 5 seconds from 4F
			// to the finish, and finishTime becomes 10.5.
			h.timeAt4F = (observationTime - h.timeAt4F) / _FPS;
			h.timeAt3F = (observationTime - h.timeAt3F) / _FPS;
			h.finishTime = observationTime / _FPS;
				// resetTime does not reset rankingCount, so ranks keep counting across races on
				// the same instance.
				h.finishRank = rankingCount;
				rankingCount ++;
		}
	}

	//この関数は5Fを通過したか診断するためのもの
	public void debugSetTimePass5F(RaceHorse h){
		
		if(h.debugTimePass5F == 0f){
			h.debugTimePass5F = seconds * 30 + milliseconds;
		}
	}


	//hlog用に時間を取る
	public float currentTime(){
		float ret = seconds;
		// 2 seconds and 15 frames returns 2.5.
		ret += 1f * milliseconds / 30f;
		return ret;

	}


//-----------------------------------------
// アクセサ
//-----------------------------------------
		public byte FPS{
				get{
						return _FPS;
				}
				set{
						_FPS = value;
				}
		}
		public byte halfFPS{
			get{
				return _halfFPS;
			}
			set{
				_halfFPS = value;
			}
		}
		public int milliseconds{
			get{
				return _milliseconds;
			}
			set{
				_milliseconds = value;
			}
		}
		public int seconds{
			get{
				return _seconds;
			}
			set{
				_seconds = value;
			}
		}
}
