// Stand-in for the Unity engine (not rebuilt): Camera, which draws nothing but keeps its settings and projects points with real maths from its transform.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2
	}

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		public bool orthographic { get; set; }

		public float orthographicSize { get; set; } = 5f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public int cullingMask { get; set; } = -1;

		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		public RenderTexture targetTexture { get; set; }

		// The normalized viewport rectangle on the screen or target texture.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera camera in Object.FindObjectsOfType<Camera>())
				{
					if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		// The viewport in pixels of the screen or of the target texture.
		private Rect PixelRect()
		{
			float width = this.targetTexture != null ? this.targetTexture.width : Screen.width;
			float height = this.targetTexture != null ? this.targetTexture.height : Screen.height;
			return new Rect(this.rect.x * width, this.rect.y * height, this.rect.width * width, this.rect.height * height);
		}

		// Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
		private Vector2 HalfExtents(float distance)
		{
			float halfHeight = this.orthographic ? this.orthographicSize : Mathf.Tan(this.fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
			Rect pixels = this.PixelRect();
			float aspect = pixels.height > 0f ? pixels.width / pixels.height : 1f;
			return new Vector2(halfHeight * aspect, halfHeight);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(this.transform.rotation) * (position - this.transform.position);
			Vector2 half = this.HalfExtents(local.z);
			float x = half.x != 0f ? local.x / half.x : 0f;
			float y = half.y != 0f ? local.y / half.y : 0f;
			return new Vector3((x + 1f) * 0.5f, (y + 1f) * 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 viewport = this.WorldToViewportPoint(position);
			Rect pixels = this.PixelRect();
			return new Vector3(pixels.x + viewport.x * pixels.width, pixels.y + viewport.y * pixels.height, viewport.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = this.HalfExtents(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * half.x, (position.y * 2f - 1f) * half.y, position.z);
			return this.transform.position + this.transform.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect pixels = this.PixelRect();
			float x = pixels.width != 0f ? (position.x - pixels.x) / pixels.width : 0f;
			float y = pixels.height != 0f ? (position.y - pixels.y) / pixels.height : 0f;
			return this.ViewportToWorldPoint(new Vector3(x, y, position.z));
		}

		// A ray from the near plane through the screen point: from the eye for a perspective camera,
		// along the view direction for an orthographic one.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = this.ScreenToWorldPoint(new Vector3(position.x, position.y, this.nearClipPlane));
			Vector3 direction = this.orthographic ? this.transform.forward : origin - this.transform.position;
			return new Ray(origin, direction);
		}
	}
}
