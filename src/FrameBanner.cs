/*
 * Scroll-list banner that shows a texture, fits its box collider to it and forwards button presses
 * to subscribers of OnPushEvent.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIButtonAction))]
public class FrameBanner : UIScrollItem
{
    [SerializeField]
    UITexture bannerTexture = null;

    event Action pushHandler = null;

    public event Action OnPushEvent
    {
        add { this.pushHandler += value; }
        remove { this.pushHandler -= value; }
    }

    protected override void Awake()
    {
        base.Awake();
        this.bannerTexture.pivot = UIWidget.Pivot.Top;
        this.GetComponent<UIButtonAction>().OnInteractionButtonEvent += (GameObject i_target) =>
        {
            // Presses with no subscribers are ignored.
            if (this.pushHandler == null){
                return;
            }
            this.pushHandler();
        };
    }

    public void Apply(Texture i_texture, bool i_isNormalize)
    {
        this.bannerTexture.mainTexture = i_texture;

        if (i_isNormalize)
        {
            this.bannerTexture.MakePixelPerfect();
        }

        // The texture is top-pivoted, so the collider takes its scale and is centred half its
        // height below its top edge. With a height of 200 and a y of 10, bottom is 180 and the
        // centre y is -90.
        var collider = this.GetComponent<BoxCollider>();
        collider.size = this.bannerTexture.transform.localScale;
        float bottom = collider.size.y - this.bannerTexture.transform.localPosition.y*2f;
        collider.center = new Vector3(0.0f, -bottom/2f, 0.0f);
    }
}
