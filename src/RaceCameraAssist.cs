using UnityEngine;

/// <summary>
/// レース中のカメラのズームを計算する（RaceCameraがsuperCamera.zoomに反映する）.
/// With persistentZoom the zoom keeps the target the same size: startZoom scaled by how far the
/// target is from the tripod compared with originalDistance. Otherwise the zoom moves from
/// startZoom to endZoom in zoomTime seconds once zoomDelay has passed, then on through zoomSets
/// (end, time, delay) one after another. RaceSensorFast repeats the same sums during the
/// pre-simulation so a skip can hand them over.
/// </summary>
public class RaceCameraAssist : MonoBehaviour
{
	public float zoom = 25f;
	public float zoomValue = 25f;
	public float startZoom = 25f;
	public float endZoom = 25f;
	public float zoomTime = 1f;
	/// <summary>ズームしていた時間（秒）</summary>
	public float timeValue;
	/// <summary>待ち時間のタイマー（秒）</summary>
	public float timerValue;
	public bool persistentZoom;
	/// <summary>ズームを決めた時の対象と三脚の距離（0以下なら次の更新で測る）</summary>
	public float originalDistance;
	public Vector3 tripodPosition;
	public Transform targetObject;
	/// <summary>続けて行うズーム（x:終わりのズーム, y:秒数, z:待ち時間）</summary>
	public Vector3[] zoomSets;

	private float delay;
	private bool canZoom = true;
	private bool tallyDelayTimer;
	private int zoomSetIndex;

	public float zoomDelay
	{
		get
		{
			return this.delay;
		}
		set
		{
			// A new delay restarts the timer; zero lets the zoom start at once.
			this.delay = value;
			this.timerValue = 0f;
			this.canZoom = (value == 0f);
			this.tallyDelayTimer = (value != 0f);
		}
	}

	/// <summary>カメラセットが変わった時に、時間と続きのズームを最初からにする</summary>
	public void resetValues()
	{
		this.timeValue = 0f;
		this.zoomSets = null;
		this.zoomSetIndex = 0;
		this.originalDistance = 0f;
		this.zoomDelay = 0f;
	}

	/// <summary>三脚から地面上（xz）の距離</summary>
	public float objectDistanceFromCamera(Vector3 i_position)
	{
		float x = i_position.x - this.tripodPosition.x;
		float z = i_position.z - this.tripodPosition.z;
		return Mathf.Sqrt(x * x + z * z);
	}

	private void LateUpdate()
	{
		if (this.persistentZoom)
		{
			if (this.targetObject == null)
			{
				return;
			}
			float distance = this.objectDistanceFromCamera(this.targetObject.position);
			if (this.originalDistance <= 0f)
			{
				this.originalDistance = distance;
			}
			if (distance > 0f)
			{
				this.zoom = Mathf.Clamp(this.startZoom * this.originalDistance / distance, 1f, 100f);
			}
			return;
		}

		if (this.tallyDelayTimer)
		{
			this.timerValue += Time.deltaTime;
			if (this.timerValue >= this.delay)
			{
				this.canZoom = true;
				this.tallyDelayTimer = false;
			}
		}
		if (!this.canZoom || this.startZoom == this.endZoom)
		{
			return;
		}
		if (this.zoomTime == 0f)
		{
			this.zoomTime = 1f;
		}
		float step = (this.endZoom - this.startZoom) * Time.deltaTime / this.zoomTime;
		this.zoomValue += step;
		this.timeValue += Time.deltaTime;
		// 終わりのズームに着いたら次のズームへ
		if ((step > 0f && this.zoomValue >= this.endZoom) || (step < 0f && this.zoomValue <= this.endZoom))
		{
			this.zoomValue = this.endZoom;
			if (this.zoomSets != null && this.zoomSetIndex < this.zoomSets.Length)
			{
				Vector3 next = this.zoomSets[this.zoomSetIndex++];
				this.startZoom = this.endZoom;
				this.endZoom = next.x;
				this.zoomTime = next.y;
				this.zoomDelay = next.z;
			}
		}
		this.zoom = this.zoomValue;
	}
}
