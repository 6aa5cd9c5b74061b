/*
 * Renders a copied horse with a hidden camera into a texture on request, one request per render.
 * Callers register a Handle that pairs a prepare callback with a post-render callback. While a
 * handle is queued and a horse copy exists, Update turns the camera on and lets the first handle
 * set size, camera and pose through a RenderingPrepareSupporter. After the render, the result is
 * converted to a Texture2D, passed to that handle's post-render callback, and the handle is
 * removed, so handles are served in registration order. The camera turns off once the queue is
 * empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RaceHorseCutInTextureRenderer : OffscreenRenderer
{
	public delegate void RenderingPrepareHandler(RenderingPrepareSupporter i_supporter);

	public delegate void PostRenderHandler(Texture2D i_renderArtifact);

	public class Handle
	{
		public RenderingPrepareHandler RenderingPrepareHandler { get; private set; }

		public PostRenderHandler PostRenderHandler { get; private set; }

		public Handle(RenderingPrepareHandler i_renderingPrepareHandler, PostRenderHandler i_postRenderHandler)
		{
			RenderingPrepareHandler = i_renderingPrepareHandler;
			PostRenderHandler = i_postRenderHandler;
		}
	}

	/// <summary>
	/// Passed to prepare callbacks so they can reconfigure the owner's private camera and horse
	/// copy.
	/// </summary>
	public class RenderingPrepareSupporter
	{
		private RaceHorseCutInTextureRenderer owner;

		public RenderingPrepareSupporter(RaceHorseCutInTextureRenderer i_renderer)
		{
			owner = i_renderer;
		}

		public void CreateNewRenderTexture(int i_width, int i_height)
		{
			owner.renderCamera.targetTexture = owner.CreateNewRenderTexture(i_width, i_height);
		}

		public void CameraSetting(Vector3 i_position, Quaternion i_rotation, float i_size)
		{
			if (!(owner.renderCamera == null))
			{
				owner.renderCamera.transform.localPosition = i_position;
				owner.renderCamera.transform.rotation = i_rotation;
				owner.renderCamera.orthographicSize = i_size;
			}
		}

		public void HorsePosing(string i_animationName, float i_poseFrame)
		{
			RaceHorseAnimation component = owner.targetHorseObject.GetComponent<RaceHorseAnimation>();
			if (!(component == null))
			{
				// Dust is turned off and speed is set to 0, so the copy holds the requested frame
				// without spawning effects.
				component.EnableDustEffect = false;
				component.Speed = 0f;
				component.addAnimationEvent(i_animationName, "animations/horse/horseJockey/");
				component.playAnimationNow(i_animationName, i_poseFrame, WrapMode.Loop);
			}
		}
	}

	private List<Handle> handles = new List<Handle>();

	private GameObject targetHorseObject;

	private RaceHorseAnimation ownRaceHorseAnimation;

	public GameObject CopyHorseObject
	{
		set
		{
			// Setting a new horse destroys the previous copy first, so only one copy exists at a
			// time.
			if (targetHorseObject != null)
			{
				UnityEngine.Object.Destroy(targetHorseObject);
			}
			targetHorseObject = UnityEngine.Object.Instantiate(value);
			targetHorseObject.transform.SetParentNormalize(base.transform);
			targetHorseObject.layer = LayerMask.NameToLayer("Default");
			ownRaceHorseAnimation = targetHorseObject.GetComponent<RaceHorseAnimation>();
		}
	}

	private event Action<RenderTexture> onRenderObjectEventHandler;

	public bool HasRegisteredHandle
	{
		get
		{
			return handles.Count > 0;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Stays off until a handle is queued; Update and UnregisterHandle toggle it.
		renderCamera.enabled = false;
	}

	protected override void Start()
	{
		base.Start();
		renderCamera.clearFlags = CameraClearFlags.SolidColor;
		// A fully transparent clear colour means only the horse ends up in the texture.
		renderCamera.backgroundColor = new Color(0f, 0f, 0f, 0f);
		Vector3 localPosition = base.transform.localPosition;
		// Detaches from the parent but keeps the old local position values, which now act as world
		// coordinates.
		base.transform.SetParentNormalize(null);
		base.transform.localPosition = localPosition;
	}

	protected virtual void Update()
	{
		if (!(targetHorseObject == null))
		{
			renderCamera.enabled = HasRegisteredHandle;
			if (renderCamera.enabled)
			{
				// Called every frame until OnCameraPostRender removes this handle.
				handles[0].RenderingPrepareHandler(new RenderingPrepareSupporter(this));
			}
		}
	}

	protected override void OnCameraPostRender()
	{
		if (renderCamera.enabled)
		{
			handles[0].PostRenderHandler(UtilityFunction.ConvertRenderTextureToTexture2d(base.RenderTexture));
			UnregisterHandle(handles[0]);
		}
	}

	public void RegisterHandle(RenderingPrepareHandler i_renderingPrepareHandler, PostRenderHandler i_postRenderHandler)
	{
		RegisterHandle(new Handle(i_renderingPrepareHandler, i_postRenderHandler));
	}

	public void RegisterHandle(Handle i_handle)
	{
		handles.Add(i_handle);
	}

	public void UnregisterHandle(Handle i_handle)
	{
		// Matches by reference; unregistering a handle that is not in the list does nothing.
		Handle handle = handles.Find((Handle x) => x == i_handle);
		if (handle != null)
		{
			handles.Remove(handle);
			renderCamera.enabled = HasRegisteredHandle;
		}
	}
}
