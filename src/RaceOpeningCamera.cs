/*
 * Sweeps the opening camera's yaw back and forth between two angles, easing to a stop at each end
 * before reversing. Start asks the RaceManager on the "horses" object for the course name, and a
 * known course has pushSettingsData set the angle range, speed, start angle and camera position
 * and begin in the accelerating phase. LateUpdate then advances currentRotationY by slowBuffer
 * times rotationSpeed each frame. A three-phase state machine (constant, slowing, speeding up)
 * starts slowing once the angle leaves the range, flips direction when slowBuffer reaches zero,
 * and ramps back to full speed. An unknown course keeps the inspector values.
 */
using System.Linq;
using UnityEngine;

public class RaceOpeningCamera : MonoBehaviour
{
	/// <summary>
	/// Speed multiplier from 0 to 1, moved by bufferSpeed once per frame, so easing depends on
	/// frame count, not elapsed time.
	/// </summary>
	public float slowBuffer = 0;

	// カメラ独自の変数
	public string course = string.Empty;		// レースコースの名前
	/// <summary>
	/// True moves the yaw upward and false downward; flipped at each turnaround.
	/// </summary>
	public bool leftToRight = true;
	/// <summary>
	/// Degrees of yaw per frame at full speed (slowBuffer = 1).
	/// </summary>
	public float rotationSpeed = 0.15f;	// カメラの移動スピード
	public float toRotationY = 90f;
	/// <summary>
	/// Applied as the X Euler angle (pitch) every frame, not as a height in world units.
	/// </summary>
	public float offsetHeight = 0;
	public float fromRotationY = 0;
	private SuperCamera superCamera;	// スーパーカメラクラス
	private GameObject mouse;

	// 速度制御用
	public int phase = SPEED_CONST;
	/// <summary>
	/// At 0.01 per frame, going from 0 to 1 or back takes 100 frames.
	/// </summary>
	private float bufferSpeed = 0.01f;	// 増減量
	/// <summary>
	/// The yaw is accumulated here and written to the transform; it is never read back from the
	/// transform.
	/// </summary>
	public float currentRotationY = 0;
	private const int SPEED_CONST = -1;
	private const int SPEED_SLOWER = 0;
	private const int SPEED_FASTER = 1;

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start ()
	{
		// Must run first because it overwrites fromRotationY and offsetHeight used on the next
		// line; currentRotationY may differ from fromRotationY, so the first LateUpdate can snap
		// the view (e.g. Santaanita starts at 240, not 230).
		determineCourse ();
		this.transform.eulerAngles = new Vector3 (offsetHeight, fromRotationY, this.transform.eulerAngles.z);
	}

	/// <summary>
	/// カメラの位置調整.
	/// </summary>
	private void LateUpdate ()
	{
		// For example, Tokyo at speed 0.55 with slowBuffer 1 turns 0.55° per frame.
		if (leftToRight) {	
			currentRotationY += slowBuffer * rotationSpeed;
		} else {
			currentRotationY -= slowBuffer * rotationSpeed;
		}

		// The end-of-range check only runs in the constant phase, so the angle keeps moving past
		// the limit while slowing; with speed 0.55 the 100-frame slowdown adds roughly 27° beyond
		// the bound.
		if (phase == SPEED_CONST) {
			// When from is greater than to, the two bounds swap roles in the comparison.
			if (fromRotationY > toRotationY) {	
				if (currentRotationY <= toRotationY || currentRotationY >= fromRotationY) {
					phase = SPEED_SLOWER;
				}
			} else {
				if (currentRotationY >= toRotationY || currentRotationY <= fromRotationY) {
					phase = SPEED_SLOWER;
				}
			}
		}

		if (phase == SPEED_SLOWER) {
			slowBuffer -= bufferSpeed;
			// Clamped at zero so the speed-up phase restarts from rest in the reversed direction.
			if (slowBuffer <= 0) {
				slowBuffer = 0;
				phase = SPEED_FASTER;
				leftToRight = leftToRight ? false : true;
			}
		} else if (phase == SPEED_FASTER) {
			slowBuffer += bufferSpeed;
			// Clamped at 1 so the constant phase runs at exactly rotationSpeed.
			if (slowBuffer >= 1) {
				slowBuffer = 1;
				phase = SPEED_CONST;
			}
		}


		// Pitch comes from offsetHeight and yaw from currentRotationY, while the current roll (Z)
		// is kept.
		this.transform.eulerAngles = new Vector3 (offsetHeight, currentRotationY, this.transform.eulerAngles.z);
	}

	/// <summary>
	/// 競馬場の判定.
	/// </summary>
	private void determineCourse ()
	{
		GameObject horses = GameObject.Find ("horses");
		// Without a "horses" object no course is loaded and the inspector settings stay in effect.
		if (horses != null) {
			course = horses.GetComponent<RaceManager> ().dynamicRetrieval ();
			loadSettings ();
		}
	}

	/// <summary>
	/// セッティングの読み込み.
	/// </summary>
	private void loadSettings ()
	{	
		// An empty name skips the lookup, and a name matching no case falls through the switch
		// with nothing changed.
		if (course.Length > 0) {
			// 競馬場の特定
			switch (course) {
			case "Chukyo":
				// Arguments are from, to, leftToRight, speed, start angle, pitch and camera
				// position; every case here passes true and 0, so each sweep begins with rising
				// yaw and zero pitch.
				pushSettingsData (310f, 350f, true, 0.35f, 310f, 0f, new Vector3 (-81, 15, -385));
				break;
			case "Fukushima":
				pushSettingsData (220f, 263f, true, 0.35f, 220f, 0f, new Vector3 (37, 15, 180));
				break;
			case "Hakodate":
				pushSettingsData (220f, 263f, true, 0.35f, 220f, 0f, new Vector3 (110, 15, 287));
				break;
			case "Hanshin":
				pushSettingsData (220f, 263f, true, 0.35f, 220f, 0f, new Vector3 (43, 15, 346));
				break;
			case "Kokura":
				pushSettingsData (220f, 263f, true, 0.35f, 220f, 0f, new Vector3 (22, 15, 92));
				break;
			case "Kyoto":
				pushSettingsData (220f, 263f, true, 0.35f, 220f, 0f, new Vector3 (133, 15, 298));
				break;
			case "Longchamp":
				pushSettingsData (220f, 263f, true, 0.35f, 220f, 0f, new Vector3 (262, 15, 243));
				break;
			case "Meydan":
				pushSettingsData (200f, 263f, true, 0.35f, 200f, 0f, new Vector3 (-90, 10, 60));
				break;
			case "Nakayama":
				pushSettingsData (345f, 350f, true, 0.55f, 345f, 0f, new Vector3 (-161, 5, -269));
				break;
			case "Niigata":
				pushSettingsData (220f, 263f, true, 0.35f, 220f, 0f, new Vector3 (22, 15, 92));
				break;
			case "Sapporo":
				pushSettingsData (220f, 263f, true, 0.35f, 220f, 0f, new Vector3 (22, 15, 92));
				break;
			case "Tokyo":
				pushSettingsData (300f, 350f, true, 0.55f, 300f, 0f, new Vector3 (-70, 15, -297));
				break;
			case "Santaanita":
				// Here and in several courses below, the start angle sits 10° inside the range
				// instead of at its lower bound.
				pushSettingsData (230f, 250f, true, 0.35f, 240f, 0f, new Vector3 (190, 20, -12));
				break;
			case "Shatin":
				pushSettingsData (230f, 250f, true, 0.35f, 240f, 0f, new Vector3 (190, 20, -12));
				break;
			case "Ascot":
				pushSettingsData (230f, 250f, true, 0.35f, 240f, 0f, new Vector3 (190, 20, -12));
				break;
			case "Morioka":
				pushSettingsData (300f, 320f, true, 0.35f, 300f, 0f, new Vector3 (0f, 15f, 0f));
				break;
			case "Kawasaki":
				pushSettingsData (300f, 320f, true, 0.35f, 300f, 0f, new Vector3 (118, 15, -125));
				break;
			case "Funabashi":
				pushSettingsData (290f, 310f, true, 0.35f, 300f, 0f, new Vector3 (51, 15, -255));
				break;
			case "Oi":
				pushSettingsData (310f, 340f, true, 0.35f, 320f, 0f, new Vector3 (23, 15, -281));
				break;
			case "Urawa":
				pushSettingsData (290f, 310f, true, 0.25f, 300f, 0f, new Vector3 (54, 12, -119));
				break;
			case "Seoul":
				pushSettingsData (290f, 310f, true, 0.25f, 300f, 0f, new Vector3 (54, 12, -119));
				break;
			case "Pusan":
				pushSettingsData (240f, 260f, true, 0.20f, 240f, 0f, new Vector3 (93, 12, -52));
				break;			
			case "Jeju":
				pushSettingsData (290f, 310f, true, 0.25f, 300f, 0f, new Vector3 (54, 10, -119));
				break;
			case "Monbetsu":
				pushSettingsData (320f, 340f, true, 0.35f, 330f, 0f, new Vector3 (45, 15, -260));
				break;
			}
		}
	}

	/// <summary>
	/// カメラの設定をします.
	/// </summary>
	private void pushSettingsData (float from,
	                               float to,
	                               bool leftToRight,
	                               float rotationSpeed,
	                               float startAngle,
	                               float offsetHeight,
	                               Vector3 startPosition)
	{
		this.fromRotationY = from;
		this.toRotationY = to;
		this.leftToRight = leftToRight;
		this.rotationSpeed = rotationSpeed;
		this.currentRotationY = startAngle;
		this.offsetHeight = offsetHeight;
		// Only the camera position is moved here; its rotation is written in Start and LateUpdate.
		this.gameObject.transform.position = startPosition;
		// slowBuffer is left as is, normally 0, so the sweep accelerates from standstill.
		this.phase = SPEED_FASTER;
	}
}
