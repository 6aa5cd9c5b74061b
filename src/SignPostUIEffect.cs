/*
 * Drives a looping signpost animation on NGUI sprites. A SignPost moves, and optionally rotates,
 * through BezierTransformer components, while a SignWave scales and fades a second sprite as a
 * pulse. SignStart begins the move with OnFinishedSignPostMove as its finish callback, and that
 * callback restarts the move each time it ends, so the sign keeps moving until SignStop disables
 * it. On passes where the move transformer's IsReverse is true, a pulse lasting one move time is
 * launched. Awake sets up both parts so that neither starts on its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SignPostUIEffect : MonoBehaviour
{
	[Serializable]
	public class SignPost
	{
		[SerializeField]
		private UISprite sprite = null;

		[SerializeField]
		private BezierTransformer moveTransformer = null;

		[SerializeField]
		private BezierTransformer rotateTransformer = null;

		public bool IsDirectionForward
		{
			get { return moveTransformer.IsReverse; }
		}

		public float MoveTime
		{
			get { return moveTransformer.transformTime; }
		}


		public void Initialize()
		{
			// Ping-pong without loop and with no auto start means each StartTransform runs a
			// single pass, and the finish callback decides whether another follows.
			moveTransformer.isLoop		= false;
			moveTransformer.isPingPong	= true;
			moveTransformer.autoStart	= false;

			if (rotateTransformer != null)
			{
				rotateTransformer.autoStart = false;
			}
		}

		public void SignStart(Action i_moveFinishedCallback)
		{
			moveTransformer.enabled = true;
			moveTransformer.StartTransform(i_moveFinishedCallback);

			if (sprite != null)
			{
				sprite.gameObject.SetActive(true);
			}

			if (rotateTransformer != null)
			{
				rotateTransformer.enabled = true;
				rotateTransformer.StartTransform(null);
			}
		}

		public void SignStop()
		{
			moveTransformer.enabled = false;

			if (sprite != null)
			{
				sprite.gameObject.SetActive(false);
			}

			if (rotateTransformer != null)
			{
				rotateTransformer.enabled = false;
			}
		}
	}

	[Serializable]
	public class SignWave
	{
		[SerializeField]
		private GameObject root = null;

		[SerializeField]
		private UISprite sprite = null;


		private BezierTransformer scaleTransformer = null;


		[SerializeField, Range(0.01f, 1f)]
		private float scaleRateMin = 0.1f;

		[SerializeField, Range(0.01f, 2f)]
		private float scaleRateMax = 1f;


		public void Initialize(Transform i_parent)
		{
			if (sprite == null)
			{
				return;
			}

			if (root == null)
			{
				// When no root is assigned, a new object is made under i_parent and the sprite is
				// moved beneath it, so scaling the root scales the sprite.
				root = new GameObject("SignWaveRoot");

				root.transform.SetParentNormalize(i_parent);
				sprite.transform.SetParent(root.transform);
			}

			scaleTransformer = root.GetComponent<BezierTransformer>();
			if (scaleTransformer == null) scaleTransformer = root.AddComponent< BezierTransformer >();
			scaleTransformer.autoStart = false;

			// The sprite stays invisible until a pulse runs.
			sprite.alpha = 0f;
		}

		public void ApplySprite(UISprite i_sprite)
		{
			if (sprite == null)
			{
				return;
			}

			UtilityNGUI.ApplySprite(sprite, i_sprite.spriteName, true, i_sprite.atlas);
			sprite.transform.localScale = i_sprite.transform.localScale;
		}

		public void SignStart(float i_time)
		{
			if (scaleTransformer == null)
			{
				return;
			}

			// The coroutine is hosted by the scale transformer's component, so its lifetime is
			// tied to that object.
			scaleTransformer.StartCoroutine(WavingPointEpicenter(i_time));
		}

		private IEnumerator WavingPointEpicenter(float i_time)
		{
			scaleTransformer.isLoop			= false;
			scaleTransformer.isPingPong		= false;
			scaleTransformer.transformTime	= i_time;
			scaleTransformer.transformType	= BezierTransformer.TRANSFORM_TYPE.SCALE;
			scaleTransformer.directionType	= BezierTransformer.DIRECTION_TYPE.ONEPOINT;

			// X and Y scale go from scaleRateMin through the midpoint to scaleRateMax; with the
			// defaults that is 0.1, 0.55 and 1.
			scaleTransformer.pointX.point_0 = scaleRateMin;
			scaleTransformer.pointX.point_1 = (scaleRateMin + scaleRateMax) / 2f;
			scaleTransformer.pointX.point_2 = scaleRateMax;

			scaleTransformer.pointY.point_0 = scaleRateMin;
			scaleTransformer.pointY.point_1 = (scaleRateMin + scaleRateMax) / 2f;
			scaleTransformer.pointY.point_2 = scaleRateMax;

			scaleTransformer.StartTransform(null);

			while (!scaleTransformer.IsTransformFinished())
			{
				// While the transform runs, alpha is 1 minus the transformer's Period; it is
				// forced to 0 once the transform finishes.
				sprite.alpha = 1f - scaleTransformer.Period;
				yield return null;
			}

			sprite.alpha = 0f;

			yield return null;
		}
	}


	[SerializeField]
	private SignPost	signPost = new SignPost();

	[SerializeField]
	private SignWave	signWave = new SignWave();


	void Awake()
	{
		signPost.Initialize();
		signWave.Initialize(transform);
	}

	//===============================================
	// ################ public func #################
	//===============================================

	public void ApplySignWaveSprite(UISprite i_sprite)
	{
		signWave.ApplySprite(i_sprite);
	}

	public void SignStart()
	{
		signPost.SignStart(OnFinishedSignPostMove);
	}

	public void SignStop()
	{
		signPost.SignStop();
	}


	//===============================================
	// ################# subfunc ####################
	//===============================================
	private void OnFinishedSignPostMove()
	{
		// Re-arms the move with this same method, so the sign keeps moving until SignStop.
		signPost.SignStart(OnFinishedSignPostMove);

		if (signPost.IsDirectionForward)
		{
			signWave.SignStart(signPost.MoveTime);
		}
	}
}
