/*
 * Adds two optional caption sprites to the badge, which are shown or hidden together with it. If
 * the decorating sprite has no alpha tween, Awake gives it a ping-pong tween that fades from 1 to
 * 0 over 0.3 seconds. DecorateCaptionTweenAlpha returns that tween, or null when the sprite is
 * unset.
 */
using UnityEngine;

public class UICaptionBadge : UIBadge
{
	[SerializeField]
	private UISprite baseCaptionSprite = null;
	[SerializeField]
	private UISprite decorateCaptionSprite = null;

	public TweenAlpha DecorateCaptionTweenAlpha
	{
		get
		{
			return decorateCaptionSprite == null ? null : decorateCaptionSprite.GetComponent<TweenAlpha>();
		}
	}

	public bool ActivateCaption
	{
		set
		{
			if(baseCaptionSprite != null)
				baseCaptionSprite.gameObject.SetActivateSafety(value);

			if(decorateCaptionSprite != null)
				decorateCaptionSprite.gameObject.SetActivateSafety(value);
		}
	}

	protected override void Awake()
	{
		base.Awake();

		if(decorateCaptionSprite != null)
		{
			var tweenAlpha = decorateCaptionSprite.GetComponent<TweenAlpha>();
			if(tweenAlpha == null)
			{
				tweenAlpha	= decorateCaptionSprite.gameObject.AddComponent<TweenAlpha>();
				tweenAlpha.style = UITweener.Style.PingPong;
				tweenAlpha.duration = 0.3f;
				tweenAlpha.from = 1.0f;
				tweenAlpha.to = 0.0f;
			}
		}
	}

	protected override void OnActivateBadge( bool i_activate )
	{
		base.OnActivateBadge( i_activate );
		// Captions follow the badge state, so a hidden badge never shows its caption.
		ActivateCaption = i_activate;
	}
}
