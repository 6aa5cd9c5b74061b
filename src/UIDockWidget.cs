/*
 * Moves a panel in and out with a BezierTransformer and raises an event when each move ends. It
 * tracks three states: HIDE, SHOW while moving in, and DISPLAY once fully shown. Before starting,
 * Show can shift the direct children by half the background height so the widget opens from its
 * top or bottom edge. Hide plays the same transform in reverse. displayState starts outside the
 * enum, so neither the first Show nor the first Hide is skipped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(BezierTransformer))]
public class UIDockWidget : MonoBehaviour
{
	public enum PIVOT
	{
		CENTER,
		TOP,
		BOTTOM,
	}
	
	public enum DISPLAY_STATE
	{
		HIDE,
		SHOW,
		DISPLAY
	}
	
	public event Action OnFinishedShowTransformEvent
	{
		add { finishedShowTransformEventHandler += value; }
		remove { finishedShowTransformEventHandler -= value; }
	}
	
	public event Action OnFinishedHideTransformEvent
	{
		add { finishedHideTransformEventHandler += value; }
		remove { finishedHideTransformEventHandler -= value; }
	}
	
	[SerializeField]
	protected UISprite		background;
	[SerializeField]
	protected PIVOT			pivot;

	protected UIPanel dockableWidget_Panel;
	
	protected DISPLAY_STATE	displayState	= (DISPLAY_STATE)(-1);
	
	private Action	finishedShowTransformEventHandler;
	private Action	finishedHideTransformEventHandler;
	
	protected virtual void Awake()
	{
		dockableWidget_Panel	= gameObject.GetComponent<UIPanel>();
		
		BezierTransformer transfomer = gameObject.GetComponent<BezierTransformer>();
		
		if( transfomer.autoStart == true )
		{
			// An auto-started transform is the show animation, so when it ends it must set DISPLAY
			// and fire the show event.
			transfomer.OnFinishedTransformCallback = OnFinishedShowTransform;
		}

		transfomer.isPingPong = false;
	}

	protected virtual void Start()
	{
		GameObject separateObject = UtilityFunction.findChildGameObject(transform, "Separate");
		if (separateObject != null) {
			separateObject.transform.position = Vector3.zero;
			separateObject.transform.SetLocalPositionZ(1.0f);
		}
	}
	
	protected virtual void OnDestroy()
	{
	}
	
	public virtual void Show( float i_time = 1.0f )
	{
		Show(pivot, i_time);
	}
	
	public virtual void Show( PIVOT i_pivot, float i_time = 1.0f)
	{
		if( IsShow() == true )
		{
			return;
		}
		
		displayState				= DISPLAY_STATE.SHOW;
		
		if( background != null )
		{
			pivot = i_pivot;

			float distance = GetPivotDistance(pivot);
			
			List<GameObject> children = UtilityFunction.getChildrenWithoutGrandchild(gameObject);
			
			foreach( GameObject c in children )
			{
				// Only direct children are shifted; grandchildren move with their parents.
				c.transform.SetLocalPositionY(distance);
			}
		}
		
		{
			BezierTransformer transformer = gameObject.GetComponent<BezierTransformer>();
			// Resets the direction because a previous Hide leaves IsReverse true.
			transformer.IsReverse = false;
			transformer.StartTransform(i_time, OnFinishedShowTransform);
		}
	}

	/// <summary>
	/// Only half the background's y scale is used. TOP returns minus half, BOTTOM plus half, and
	/// CENTER or no background returns 0; e.g. a background scaled 200 high gives -100 for TOP.
	/// </summary>
	private float GetPivotDistance( PIVOT i_pivot )
	{
		if( background == null )
		{
			return 0.0f;
		}
		
		switch( i_pivot )
		{
			case PIVOT.CENTER:
			{
				return 0.0f;
			}
			case PIVOT.TOP:
			{
				Vector3 s = background.gameObject.transform.localScale;
				return -s.y / 2.0f;
			}
			case PIVOT.BOTTOM:
			{
				return background.gameObject.transform.localScale.y / 2.0f;
			}
		}
		
		return 0.0f;
	}
	
	public void Hide( float i_time = 1.0f )
	{
		if( IsHide() == true )
		{
			return;
		}
		
		displayState = DISPLAY_STATE.HIDE;
		
		BezierTransformer transformer = gameObject.GetComponent<BezierTransformer>();
		transformer.IsReverse = true;
		transformer.StartTransform(i_time, OnFinishedHideTransform);
	}
	
	public bool IsTransformFinished()
	{
		return gameObject.GetComponent<BezierTransformer>().IsTransformFinished();
	}
	
	protected virtual void OnFinishedShowTransform()
	{
		displayState = DISPLAY_STATE.DISPLAY;

		if (finishedShowTransformEventHandler != null)
		{
			finishedShowTransformEventHandler();
		}
	}
	
	protected virtual void OnFinishedHideTransform()
	{
		// displayState is not changed here because Hide already set it to HIDE.
		if (finishedHideTransformEventHandler != null)
		{
			finishedHideTransformEventHandler();
		}
	}
	
	public bool IsShow()
	{
		return displayState == DISPLAY_STATE.SHOW;
	}
	
	public bool IsDisplay()
	{
		return displayState == DISPLAY_STATE.DISPLAY;
	}
	
	public bool IsHide()
	{
		return displayState == DISPLAY_STATE.HIDE;
	}
}
