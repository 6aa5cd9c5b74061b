/*
 * Base for camera actions that run on their own StateMachine and copy their pose onto another
 * transform. Awake disables any Camera component on this object. ActionStart and ActionEnd switch
 * the machine between the subclass's State_Action and the empty finished state. UpdateAction
 * advances the machine one step and then copies this object's position and rotation to the
 * transform it is given.
 */
using UnityEngine;

/// <summary>
/// カメラのアクションのベースになるクラス
/// </summary>
public abstract class CameraAction : MonoBehaviour
{
	/// <summary>
	/// Gets or sets カメラの位置情報
	/// </summary>
	/// <value>カメラの位置座標</value>
	public Transform CameraTransform
	{
		get{ return this.gameObject.transform; }
		// Copies only position and rotation from the given transform; scale is left untouched, and
		// the getter returns this object's own transform.
		set{ this.gameObject.transform.position = new Vector3( value.position.x, value.position.y, value.position.z );
			 this.gameObject.transform.rotation = value.rotation;
		}
	}

	// エディターから実行する用のフラグ
	public bool editMode;

	// 前のカメラの角度を引継ぐかのフラグ
	/// <summary>
	/// 前のカメラの角度を使うかどうか
	/// </summary>
	public bool isTakeOverPreviousCameraTransform;


    protected StateMachine stateMachine = new StateMachine();

	virtual protected void Awake(){

		Camera cameraRef = this.gameObject.GetComponent<Camera>();

		if(cameraRef != null){
			
			cameraRef.enabled = false;

		}

		this.editMode = false;
	}

    public void ActionStart()
    {
        this.stateMachine.SetState(this.State_Action, true);
    }

    public void ActionEnd()
    {
        this.stateMachine.SetState(this.State_ActionFinished, true);
    }

    public bool IsActionFinished()
    {
        // True from the moment ActionEnd is called until another state is set.
        return this.stateMachine.IsSameState(this.State_ActionFinished);
    }

	public string GetObjectName()
	{
		return gameObject.name;
	}


	// 処理変わりの参照
	abstract protected void State_Action();	


	protected void State_ActionFinished()
	{

	}

	public void UpdateAction(Transform i_transform = null)
	{
		if(this.stateMachine != null)
		{
			this.stateMachine.Execute();
		}

		// With no transform given, the state machine still advances but nothing is copied.
		if(i_transform == null)
		{
			return;
		}

		i_transform.position = this.transform.position;
		i_transform.rotation = this.transform.rotation;
	}
}
