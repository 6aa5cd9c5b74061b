/*------------------------------------------------
        フラグ
		最大31ビットまでのフラグ管理。
		uint型（32bit）のフラグはなぜか不正な値を取得するときがあるので使えない。
---------------------------------------*/

public class Flag
{
	/* field	*/
	private uint flag;	// フラグ

	/* method		*/
	/*-----------------------------------------
	        構築
	-----------------------------------*/
	public Flag() {
	}


	/*-----------------------------------------
	        フラグを立てる
	-----------------------------------*/
	public void Add(uint i_flag) {

		//フラグ未設定
		if (!IsOn(i_flag)) {
			// The guard only skips the call when every bit of the mask is already set; a partly
			// set mask still has its missing bits added by the OR.
			flag |= i_flag;
		}
	}


	/*-----------------------------------------
	        フラグを下ろす
	-----------------------------------*/
	public void Remove(uint i_flag) {
		//フラグ設定済み
		if (IsOn(i_flag)) {
			// Bits are cleared only when the whole mask is set: with flag 0b01, Remove(0b11) finds
			// IsOn false and clears nothing.
			flag &= ~i_flag;
		}
	}


	/*-----------------------------------------
	        フラグのチェック
	-----------------------------------*/
	public bool IsOn(uint i_flag) {
		// True only when every bit of the mask is set, so IsOn(0) is always true.
		if ((flag & i_flag) == i_flag) {
			return true;
		}
		return false;
	}


	/*-----------------------------------------
	        フラグが立って無いかチェック
	-----------------------------------*/
	public bool IsEmpty() {
		if (flag == 0) {
			return true;
		}
		return false;
	}


	/*-----------------------------------------
		フラグを全消し
	-----------------------------------*/
	public void Clear() {
		flag = 0;
	}
}
