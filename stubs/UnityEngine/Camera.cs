// Stand-in for UnityEngine.Camera and UnityEngine.CameraClearFlags (the Unity engine cannot be had here): nothing
// is drawn, but the projection is real (Unity's conventions: the camera looks down +Z of its transform, camera
// space is right-handed looking down -Z, screen pixels have Y up from the bottom, the z of a screen or viewport
// point is the distance in front of the camera). The screen picture (describeScreen) is in CameraScreenPicture.cs.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		private static readonly List<Camera> cameras = new List<Camera>();

		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		/// <summary>The viewport on the screen, in 0..1 of the screen's width and height.</summary>
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;

		private bool hasCustomAspect;
		private float customAspect;
		private bool hasCustomProjection;
		private Matrix4x4 customProjection;

		static Camera()
		{
			Player.onReset += () => cameras.Clear();
		}

		internal override void onAttached()
		{
			cameras.Add(this);
		}

		internal override void onDestroyed()
		{
			cameras.Remove(this);
		}

		/// <summary>Enabled cameras on active objects, in order of creation.</summary>
		private static List<Camera> liveCameras()
		{
			cameras.RemoveAll(c => c.destroyed);
			List<Camera> live = new List<Camera>();
			foreach(Camera c in cameras) {
				if(c.isActiveAndEnabled) {
					live.Add(c);
				}
			}
			return live;
		}

		/// <summary>The first enabled camera tagged "MainCamera" (null if none).</summary>
		public static Camera main
		{
			get
			{
				foreach(Camera c in liveCameras()) {
					if(c.gameObject.CompareTag("MainCamera")) {
						return c;
					}
				}
				return null;
			}
		}

		// ---- sizes ----

		/// <summary>The viewport in screen pixels (of the target texture when there is one).</summary>
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				float x0 = Mathf.Clamp01(rect.xMin), x1 = Mathf.Clamp01(rect.xMax);
				float y0 = Mathf.Clamp01(rect.yMin), y1 = Mathf.Clamp01(rect.yMax);
				return new Rect(x0 * w, y0 * h, (x1 - x0) * w, (y1 - y0) * h);
			}
			set
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		/// <summary>Width over height of the viewport unless set.</summary>
		public float aspect
		{
			get
			{
				if(hasCustomAspect) {
					return customAspect;
				}
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set
			{
				hasCustomAspect = true;
				customAspect = value;
			}
		}

		// ---- matrices ----

		/// <summary>World to camera space (right-handed: the camera looks down -Z; the transform's scale is
		/// ignored).</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Transform t = transform;
				Matrix4x4 camToWorld = Matrix4x4.TRS(t.position, t.rotation, Vector3.one);
				return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * camToWorld.inverse;
			}
		}

		public Matrix4x4 cameraToWorldMatrix
		{
			get { return worldToCameraMatrix.inverse; }
		}

		/// <summary>OpenGL-style projection from fieldOfView (vertical, degrees) or orthographicSize (half the
		/// height), aspect and the clip planes, unless set.</summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if(hasCustomProjection) {
					return customProjection;
				}
				float a = aspect;
				if(orthographic) {
					float s = orthographicSize;
					return Matrix4x4.Ortho(-s * a, s * a, -s, s, nearClipPlane, farClipPlane);
				}
				return Matrix4x4.Perspective(fieldOfView, a, nearClipPlane, farClipPlane);
			}
			set
			{
				hasCustomProjection = true;
				customProjection = value;
			}
		}

		// ---- conversions ----

		/// <summary>Viewport (0..1 across this camera's rect, Y up) with z the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(c.x, c.y, c.z, 1f);
			float w = clip.w;
			if(w == 0f) {
				w = 1e-7f;
			}
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Matrix4x4 p = projectionMatrix;
			float zc = -position.z;
			float cz = p.m22 * zc + p.m23;
			float cw = p.m32 * zc + p.m33;
			Vector3 ndc = new Vector3(position.x * 2f - 1f, position.y * 2f - 1f, cw != 0f ? cz / cw : 0f);
			Vector3 c = p.inverse.MultiplyPoint(ndc);
			return cameraToWorldMatrix.MultiplyPoint3x4(c);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		/// <summary>Screen pixels (Y up from the bottom) with z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		/// <summary>The ray from the near plane through that screen pixel (z is ignored).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 a = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 b = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(a, b - a);
		}

		// ---- rendering (nothing is drawn) ----

		public void Render()
		{
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}
}
