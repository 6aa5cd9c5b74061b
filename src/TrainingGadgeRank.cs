using UnityEngine;

/// <summary>
/// Rank badge: codes are tens per letter (10 D, 20 C, 30 B, 40 A, 50 S, 60 SSS) plus small offsets
/// for + and double letters.
/// </summary>
public class TrainingGadgeRank : MonoBehaviour
{
	public int _rank;
	
	public int rank
	{
		//accessor returns the value of a private field
		get{ return _rank; }

		//accessor to validate and assign a value to a private field
		set{ 
			_rank = value;
			
			updateRank();
		}
	}
	
	/// <summary>
	/// Returns null for any code not listed, and updateRank then leaves the current sprite as it
	/// is.
	/// </summary>
	private string getRankTexture(int textureInt)
	{string texture;
		switch (textureInt) {
		case 0:// P
			texture = "FarmStatusRankP";
			break;
		case 50:// S
			texture = "FarmStatusRankS";
			break;
		case 51:// S+
			texture = "FarmStatusRankSPlus";
			break;
		case 52:// SS
			texture = "FarmStatusRankSS";
			break;
		case 53:// SS+
			texture = "FarmStatusRankSSPlus";
			break;
		case 60:// SSS
			texture = "FarmStatusRankSSS";
			break;
		case 40:// A
			texture = "FarmStatusRankA";
			break;
		case 42:// AA
			texture = "FarmStatusRankAA";
			break;
		case 41:// A+
			texture = "FarmStatusRankAPlus";
			break;
		case 30:// B
			texture = "FarmStatusRankB";
			break;
		case 31:// B+
			texture = "FarmStatusRankBPlus";
			break;
		case 20:// C
			texture = "FarmStatusRankC";
			break;
		case 21:// C+
			texture = "FarmStatusRankCPlus";
			break;
		case 10:// D
			texture = "FarmStatusRankD";
			break;
		case 11:// D+
			texture = "FarmStatusRankDPlus";
			break;
		default:
			texture = null;
			break;
		};
		
		return texture;
	}

	/// <summary>
	/// Each branch tests "at most", so an off-list code moves up to the next listed one. Example:
	/// 15 becomes 20 (C). SSS (60) and above are left unchanged.
	/// </summary>
	public void getNextRank() {
		//----------------Kind of Ugly--------------------------
		if (rank <= 0) // if it is P
			rank = 10; // make it D
		else if (rank <= 10)// if it is D
			rank = 11; // make it D+
		else if (rank <= 11)// if it is D+
			rank = 20; // make it C
		else if (rank <= 20)// if it is C
			rank = 21; // make it C+
		else if (rank <= 21)// if it is C+
			rank = 30; // make it B
		else if (rank <= 30)// if it is B
			rank = 31; // make it B+
		else if (rank <= 31)// if it is B+
			rank = 40; // make it A
		else if (rank <= 40)// if it is A
			rank = 41; // make it A+
		else if (rank <= 41)// if it is A+
			rank = 42; // make it AA
		else if (rank <= 42)// if it is AA
			rank = 50; // make it S
		else if (rank <= 50)// if it is S
			rank = 51; // make it S+
		else if (rank <= 51)// if it is S+
			rank = 52; // make it SS
		else if (rank <= 52)// if it is SS
			rank = 53; // make it SS+
		else if (rank <= 53)// if it is SS+
			rank = 60; // make it SSS
		//----------------Kind of Ugly--------------------------
	}
	
	private void updateRank()
	{
		// An unknown rank still updates `_rank`, but the displayed sprite keeps the previous
		// badge.
		string textureString = getRankTexture(_rank);
		
		if (textureString == null) {
			return;
		}
		
		UISprite sprite = gameObject.GetComponent<UISprite>();
		
		if (sprite != null) {
			sprite.spriteName = textureString;
			// Badge sprites differ in size, so the widget is resized to the new sprite.
			sprite.MakePixelPerfect();
		}
	}
}
