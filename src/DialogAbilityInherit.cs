/*
 * Shows a prefab dialog with two choice buttons labelled from a dictionary and a close button
 * under a parent object, or returns the instance already there. Each button handler plays a sound,
 * starts closing, then passes its BUTTON value to OnPushButtonEvent subscribers. The object
 * destroys itself when the shrink tween ends, or at once when no panel is assigned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DialogAbilityInherit : MonoBehaviour {
	public enum BUTTON
	{
		SIRE,
		BROODMARE,
		CLOSE,
	}

	private enum DIALOG_PROGRESS
	{
		START,
		VIEW,
		CLOSE,
	}

	/// <summary>
	/// Only Close sets CLOSE; TweenScaleFinish reads this to choose between settling the panel back
	/// to full scale and destroying the dialog.
	/// </summary>
	private DIALOG_PROGRESS dialogProgress = DIALOG_PROGRESS.START;
	[SerializeField] private GameObject		panelObj;
	[SerializeField] private UILabel 		sireButtonLabel;
	[SerializeField] private UILabel 		broodmareButtonLabel;

	public event Action<DialogAbilityInherit.BUTTON> OnPushButtonEvent
	{
		add { this.onPushButtonEventHandler += value; }
		remove { this.onPushButtonEventHandler -= value; }
	}
	private Action<DialogAbilityInherit.BUTTON> onPushButtonEventHandler;

	/// <summary>
	/// An existing child with the clone name is returned untouched, so its labels are not
	/// rewritten. The dictionary must contain SIRE and BROODMARE or the indexer throws; a CLOSE
	/// entry is never read.
	/// </summary>
	public static GameObject start( GameObject obj, float z, Dictionary<BUTTON, string> abilityNameDict )
	{
		Transform child = obj.transform.Find("CommonDialogAbilityInherit(Clone)");
		if( child != null )
		{
			return child.gameObject;
		}

		GameObject game_object = (GameObject)Instantiate( Resources.Load( "prefabs/Common/CommonDialogAbilityInherit" ) );
		game_object.transform.parent		= obj.transform;
		game_object.transform.SetParentNormalize( obj.transform );
		game_object.transform.SetLocalPositionZ( z );

		DialogAbilityInherit script = game_object.GetComponent<DialogAbilityInherit>();
		script.sireButtonLabel.text			= abilityNameDict[ BUTTON.SIRE ];
		script.broodmareButtonLabel.text	= abilityNameDict[ BUTTON.BROODMARE ];

		return game_object;
	}

	public void	OnPushButtonSire()
	{
		SoundManager.playSe( SoundManager.SE.OK );
		Close();
		// Close comes first, so subscribers run while the dialog is already shrinking; Destroy
		// only takes effect at the end of the frame, so this call still completes.
		if( this.onPushButtonEventHandler != null )
		{
			this.onPushButtonEventHandler( DialogAbilityInherit.BUTTON.SIRE );
		}
	}

	public void	OnPushButtonBroodMare()
	{
		SoundManager.playSe( SoundManager.SE.OK );
		Close();
		if( this.onPushButtonEventHandler != null )
		{
			this.onPushButtonEventHandler( DialogAbilityInherit.BUTTON.BROODMARE );
		}
	}

	public void	OnPushButtonClose()
	{
		SoundManager.playSe( SoundManager.SE.OK );
		Close();
		if( this.onPushButtonEventHandler != null )
		{
			this.onPushButtonEventHandler( DialogAbilityInherit.BUTTON.CLOSE );
		}
	}

	void Close()
	{
		this.dialogProgress = DIALOG_PROGRESS.CLOSE;
		if( panelObj )
		{
			// After 0.25 seconds TweenScale calls TweenScaleFinish on this object by name, so the
			// string must match that method.
			TweenScale scale = TweenScale.Begin( panelObj, 0.25f, new Vector3( 0.0f, 0.0f, 0.0f ) );
			scale.eventReceiver		= gameObject;
			scale.callWhenFinished	= "TweenScaleFinish";
		}
		else
		{
			Destroy( gameObject );
		}
	}

	void TweenScaleFinish( TweenScale scale )
	{
		if( this.dialogProgress == DIALOG_PROGRESS.START )
		{
			TweenScale.Begin( scale.gameObject, 0.1f, new Vector3( 1.0f, 1.0f, 1.0f ) );
			this.dialogProgress = DIALOG_PROGRESS.VIEW;
		}
		if( this.dialogProgress == DIALOG_PROGRESS.CLOSE )
		{
			Destroy( gameObject );
		}
	}
}
