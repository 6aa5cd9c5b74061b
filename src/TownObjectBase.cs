/*
 * Base for objects placed on the town map. It exposes the depth sprite and lively animation, runs
 * a StateMachine every Update, and computes the sprite's center from its pivot and scale. It also
 * sets the sprite's z from the object's y position so objects sort by height on the map.
 */
using UnityEngine;

public class TownObjectBase : MonoBehaviour
{
    public TownLayerMapView MapView
    {
        get;
        set;
    }

    /* Inspector */

    [SerializeField] private UISprite depthSprite;
    [SerializeField] private float depthOffset;
    [SerializeField] private NGUISpriteAnimator livelyAnimation;

    /* Property */
    public UISprite ObjectSprite
    {
        get
        {
            return depthSprite;
        }
    }

    public Vector3 ObjectSize
    {
        get
        {
            return ObjectSprite.transform.localScale;
        }
    }

    public NGUISpriteAnimator LivelyAnimation
    {
        get
        {
            return livelyAnimation;
        }
    }

    public Vector2 ToCenterPositionOffset
    {
        get
        {
            // Uses the same center formula as TownFacilityObject.AdjustCollider, without its 0.9
            // collider scale.
            Vector2 calcPivot = new Vector3(0.5f, -0.5f);
            Vector2 globalPivotOffset = calcPivot + ObjectSprite.pivotOffset;
            Vector3 sizesBeforeAdjust = ObjectSprite.transform.localScale;
            return new Vector2(globalPivotOffset.x * sizesBeforeAdjust.x, globalPivotOffset.y * sizesBeforeAdjust.y);
        }
    }

    /* Position + 設置施設のバウンド考慮したセンター。外部で施設レイヤーのサイズを考慮すればワールド座標になる。 */
    public Vector2 CenterPosition
    {
        get
        {
            Vector2 offset = ToCenterPositionOffset;
            Vector3 localPosition = this.transform.localPosition;
            return new Vector2(localPosition.x + offset.x, this.transform.localPosition.y + offset.y);
        }
    }

    protected StateMachine stateMachine = new StateMachine();

    /* Behaviour method */
    protected void Update()
    {
        this.stateMachine.Execute();
    }

    public void UpdateSpriteDepthOnMap()
    {
        if (depthSprite == null || this.MapView == null)
        {
            return;
        }
        // A higher y gives a larger z. For example, y = 100, MapPivotSize.y = 500 and depthOffset
        // = 0 give z = 600; the method does nothing until both the sprite and MapView are set.
        float newDepth = this.transform.localPosition.y + this.MapView.MapPivotSize.y + depthOffset; // NOTE :: y が深さにつながる
        depthSprite.transform.SetLocalPositionZ(newDepth);
    }

    public virtual void Reset()
    {
    }

    public void Activate(bool i_flag)
    {
        this.gameObject.SetActive(i_flag);
    }
    protected virtual void State_Idle()
    {
    }

}
