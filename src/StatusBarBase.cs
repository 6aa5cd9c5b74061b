/*
 * On start, finds the Anchor(Up) and Anchor(Bottom) children, registers them with
 * ResolutionSupport, and places a scaled FarmDummy prefab tinted opaque black under each anchor,
 * at local y 528 above and -528 below with z -1000.
 */
using UnityEngine;

public class StatusBarBase : MonoBehaviour
{
	private GameObject panelAnchorUp;
	private GameObject panelAnchorBottom;

	private void Start()
	{
		// Transform.Find returns null for a missing child, so these lines throw if either anchor
		// child is absent.
		panelAnchorUp				= transform.Find("Anchor(Up)").gameObject;
		panelAnchorBottom			= transform.Find("Anchor(Bottom)").gameObject;
		ResolutionSupport.entryAnchorUp(panelAnchorUp, false);
		ResolutionSupport.entryAnchorBottom(panelAnchorBottom, false);

		// 見え隠れするといけないのでダミーを設置
		// 上
		{
			GameObject goDummy = (GameObject) Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmDummy"));
			goDummy.transform.parent			= panelAnchorUp.transform;
			// Scale and position are fixed local values; the dummy's on-screen size follows from
			// them and the anchor's own transform.
			goDummy.transform.localScale		= new Vector3(90f, 12.5f, 1.0f);
			goDummy.transform.localPosition		= new Vector3(0, 528f, -1000);		// ローカル座標にして適当なトコ（プログラムで調整するのが面倒くさい。。）
			GameObject goTarget = goDummy.transform.Find("Sprite (CommonDummy)").gameObject;
			// Color(0,0,0,1) is opaque black.
			NGUISupport.changeSpriteColor(goTarget, new Color(0f, 0f, 0f, 1f));
		}
		// 下
		{
			GameObject goDummy = (GameObject) Instantiate(Resources.Load("prefabs/layers/layerFarm/parts/FarmDummy"));
			goDummy.transform.parent			= panelAnchorBottom.transform;
			goDummy.transform.localScale		= new Vector3(90f, 12.5f, 1.0f);
			goDummy.transform.localPosition		= new Vector3(0, -528f, -1000);		// ローカル座標にして適当なトコ（プログラムで調整するのが面倒くさい。。）
			GameObject goTarget = goDummy.transform.Find("Sprite (CommonDummy)").gameObject;
			NGUISupport.changeSpriteColor(goTarget, new Color(0f, 0f, 0f, 1f));
		}
	}

	/// <summary>
	/// Only the up anchor's registration is cleared here.
	/// </summary>
	private void OnDestroy()
	{
		ResolutionSupport.clearAnchorUp(panelAnchorUp);
	}

}
