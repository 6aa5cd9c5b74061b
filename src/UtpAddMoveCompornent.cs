using UnityEngine;





/// <summary>
/// utp add move compornent.
/// </summary>
public class UtpAddMoveCompornent {


	/// <summary>
	/// Numeric effect codes for addMoveComponent; 0 and any unknown value add no effect.
	/// </summary>
	public const int PRODUCTION_TYPE_NO = 0;

	//上下
	public const int PRODUCTION_TYPE_STANDARD = 1;
	//左右
	public const int PRODUCTION_TYPE_CHARACTER = 2;

	//縮小
	public const int PRODUCTION_TYPE_REDUCTION = 3;
	//拡大
	public const int PRODUCTION_TYPE_EXPANSION = 4;
	
	//左回転
	public const int PRODUCTION_TYPE_ROTATION_LIGHT_L = 5;
	//右回転
	public const int PRODUCTION_TYPE_ROTATION_LIGHT_R = 6;
	
	//透明度
	public const int PRODUCTION_TYPE_ALPHA = 7;

	//クラッシュ系
	//左下へ
	public const int PRODUCTION_TYPE_CLASH_LEFT_MOVE = 8;
	//右下へ
	public const int PRODUCTION_TYPE_CLASH_RIGHT_MOVE = 9;
	//透明度点滅（遅い）
	public const int PRODUCTION_TYPE_ALPHA_LOOP_SLOW = 10;
	//透明度点滅（早い）
	public const int PRODUCTION_TYPE_ALPHA_LOOP_FAST = 11;

	//上下アニメーションループ
	public const int PRODUCTION_TYPE_UD_MOVE_ROOP = 12;

	/// <summary>
	/// 新しいアニメーションを追加するタイプ
	/// 今後、パターン化した共通のアニメーションを作る場合は、番号と関数をペアにしてここを増やしていく
	/// </summary>
	public static void addMoveComponent(GameObject obj, int moveType){
		// Each code maps to one CommonAddMoveCompornent helper; a new code needs both a constant
		// and a case here.
		switch (moveType) {
			case PRODUCTION_TYPE_STANDARD:
				//STANDARD（下から上へ。薄く出す）
				addMoveComponent_STANDARD(obj);
			break;

			case PRODUCTION_TYPE_CHARACTER:
				//CHARACTER（右から左へ。スケールなし）
				addMoveComponent_CHARACTER(obj);
			break;

			case PRODUCTION_TYPE_REDUCTION:
				//REDUCTION（拡縮。縮小）
				addMoveComponent_REDUCTION(obj);
			break;
			
			case PRODUCTION_TYPE_EXPANSION:
				//EXPANSION（拡縮。拡大）
				addMoveComponent_EXPANSION(obj);
			break;

			case PRODUCTION_TYPE_ROTATION_LIGHT_L:
				//ROTATION_LIGHT（回転なしで拡大）反時計回り
				addMoveComponent_ROTATION_LIGHT_L(obj);
			break;

			case PRODUCTION_TYPE_ROTATION_LIGHT_R:
				//ROTATION_LIGHT（回転なしで拡大）時計回り
				addMoveComponent_ROTATION_LIGHT_R(obj);
			break;

			case PRODUCTION_TYPE_ALPHA:
				//ALPHA（アルファで出す（透明度50%））
				addMoveComponent_ALPHA(obj);
			break;
			//クラッシュ系
			case PRODUCTION_TYPE_CLASH_LEFT_MOVE:
				//回転なしで左下へ移動
				addMoveComponent_CLASH_LEFT_MOVE(obj);
			break;

			case PRODUCTION_TYPE_CLASH_RIGHT_MOVE:
				//回転なしで右下へ移動
				addMoveComponent_CLASH_RIGHT_MOVE(obj);
			break;
			case PRODUCTION_TYPE_ALPHA_LOOP_SLOW:
				//アルファ点滅（遅い）
				addMoveComponent_ALPHA_LOOP_SLOW(obj);
			break;
			
			case PRODUCTION_TYPE_ALPHA_LOOP_FAST:
				//アルファ点滅（早い）
				addMoveComponent_ALPHA_LOOP_FAST(obj);
			break;

			case PRODUCTION_TYPE_UD_MOVE_ROOP:
				//上下アニメーションループ
				addMoveComponent_UD_MOVE_ROOP(obj);
			break;
				
			
		}
	}
	
	
	/// <summary>
	/// STANDARD（下から上へ。薄く出す）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_STANDARD(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_STANDARD (obj);
	}
	
	/// <summary>
	/// CHARACTER（右から左へ。スケールなし）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_CHARACTER(GameObject obj){

		CommonAddMoveCompornent.addMoveComponent_CHARACTER (obj);
	}
	
	/// <summary>
	/// REDUCTION（拡縮。縮小）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_REDUCTION(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_REDUCTION (obj);
	}
	
	/// <summary>
	/// EXPANSION（拡縮。拡大）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_EXPANSION(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_EXPANSION (obj);
	}
	
	
	/// <summary>
	/// ROTATION_LIGHT（回転なしで拡大）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_ROTATION_LIGHT_L(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_ROTATION_LIGHT_L (obj);
	}
	
	/// <summary>
	/// ROTATION_LIGHT（回転なしで拡大）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_ROTATION_LIGHT_R(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_ROTATION_LIGHT_R (obj);
	}
	
	
	/// <summary>
	/// ALPHA（アルファで出す（透明度50%））
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_ALPHA(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_ALPHA (obj);
	}
	
	/// <summary>
	/// 回転なしで左下へ移動（クラッシュ演出で使用）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_CLASH_LEFT_MOVE(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_CLASH_LEFT_MOVE (obj);
	}
	
	/// <summary>
	/// 回転なしで右下へ移動（クラッシュ演出で使用）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_CLASH_RIGHT_MOVE(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_CLASH_RIGHT_MOVE (obj);
	}
	
	
	/// <summary>
	/// アルファ点滅（遅い）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_ALPHA_LOOP_SLOW(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_ALPHA_LOOP_SLOW (obj);
	}
	
	
	/// <summary>
	/// アルファ点滅（早い）
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_ALPHA_LOOP_FAST(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_ALPHA_LOOP_FAST (obj);
	}
	
	
	/// <summary>
	/// 上下アニメーションループ
	/// </summary>
	/// <param name="obj">Object.</param>
	private static void addMoveComponent_UD_MOVE_ROOP(GameObject obj){
		
		CommonAddMoveCompornent.addMoveComponent_UD_MOVE_ROOP (obj);
	}
	
}
