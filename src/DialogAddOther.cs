/*
 * Shows a centred three-button message dialog under a parent object, with the third button's label
 * given by the caller. It reports the chosen BUTTON to a target object by SendMessage, under a
 * method name the caller supplies. While alive it holds one count in DataManager.touchGuardCount.
 * Each press sends the result, then shrinks the panel and destroys the object when the tween
 * finishes.
 */
using UnityEngine;

public class DialogAddOther : MonoBehaviour
{
	public enum BUTTON
	{
		OK			= 0,
		NG,		
		OTHER,	
	}
	private GameObject target;
	/// <summary>
	/// Awake sets 0 and close sets 2; on 0 tweenScaleFinish settles the panel to scale 1 and sets
	/// 1, and on 2 it destroys the object.
	/// </summary>
	private int scaleFlag;
	private string funcName = string.Empty;


	/// <summary>
	/// An existing clone is returned unchanged. With i_func left empty every push method returns at
	/// once, so no button, the back key included, closes the dialog.
	/// </summary>
	public static GameObject start( GameObject i_obj, float i_z, string i_description, string i_otherButtonLabel, string i_func = "" )
	{
		Transform tmpObj = i_obj.transform.Find( "CommonDialogAddOther(Clone)" );
		if( tmpObj != null )
		{
			return tmpObj.gameObject;
		}

		GameObject game_object = (GameObject)Instantiate( Resources.Load( "prefabs/Common/CommonDialogAddOther" ) );
		DialogAddOther scr = game_object.GetComponent<DialogAddOther>();

		game_object.transform.parent	= i_obj.transform;
		game_object.transform.SetParentNormalize( i_obj.transform );
		game_object.transform.SetLocalPositionZ( i_z );
		//コモンダイアログがデフォルトでそら変わっているため、センタリングの意味で呼び出す
		game_object.transform.SetPositionX( 0 );
		game_object.transform.SetPositionY( 0 );
		scr.setText( i_description );
		scr.setCallBack( i_obj, i_func );

		//ボタンラベルの差し替え
		GameObject childObj2 = game_object.FindChildObject( "Panel/Button(OTHER)/Label" );
		childObj2.GetComponent<UILabel>().text = i_otherButtonLabel;
		return game_object;
	}

	void Awake()
	{
		scaleFlag = 0;
	}

	void Start()
	{
		// Paired with the decrement in OnDestroy, which is skipped while the application quits.
		SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount++;
	}

	void OnDestroy()
	{
		if( ! ApplicationDetector.IsApplicationQuitting )
		{
			SingletonMonoBehaviour<DataManager>.Instance.touchGuardCount--;
		}
	}

	void Update()
	{
		if( SingletonMonoBehaviour<SceneManager>.Instance.hasLayerNowLoading() == true )
		{
			return;
		}

		// The back key counts as NG only when no layer is loading and both checks pass in the same
		// frame.
		if (UtilityFunction.WhetherPushedAndroidBackbutton() && Input.GetKeyUp(KeyCode.Escape))
			pushButtonNG();
	}

	public void pushButtonOK()
	{
		if (string.IsNullOrEmpty(funcName))
			return;
		target.SendMessage(funcName , BUTTON.OK);
		close();
	}

	public void pushButtonNG()
	{
		if (string.IsNullOrEmpty(funcName))
			return;
		target.SendMessage(funcName , BUTTON.NG);
		close();
	}

	public void pushButtonOther()
	{
		if (string.IsNullOrEmpty(funcName))
			return;
		target.SendMessage(funcName , BUTTON.OTHER);
		close();
	}

	public void pushButtonBg()
	{}

	/****  終了演出  ****/
	public void close()
	{
		// Throws if the prefab has no child named Panel; setText relies on the same child.
		GameObject childObj1 = gameObject.transform.Find("Panel").gameObject;
		TweenScale scale = TweenScale.Begin( childObj1 , 0.25f , new Vector3( 0.0f , 0.0f , 0.0f ));
		scale.eventReceiver = gameObject;
		scale.callWhenFinished = "tweenScaleFinish";
		scaleFlag = 2;
	}

	/****  終了したらトップに通知  ****/
	public void setCallBack( GameObject inTarget , string inFuncName)
	{
		target = inTarget;
		funcName = inFuncName;
	}

	private void tweenScaleFinish( TweenScale scale )
	{
		if (scaleFlag == 0)
		{
			TweenScale.Begin(scale.gameObject, 0.1f, new Vector3(1f, 1f, 1f));
			scaleFlag = 1;
		}
		if (scaleFlag == 2)
		{
			Destroy(gameObject);
		}
	}

	public void setText(string str)
	{
		GameObject childObj1 = gameObject.transform.Find("Panel").gameObject;
		GameObject childObj3 = childObj1.transform.Find("Label").gameObject;
		UILabel         label = childObj3.GetComponent<UILabel>();
		label.text = str;
	}
}
