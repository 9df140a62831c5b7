// Part of the stand-in for UnityEngine.Camera (the Unity engine cannot be had here): the renderer stand-in's text
// picture of the screen, in place of drawing it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public partial class Camera
	{
		private class PictureItem
		{
			public string line;
			public Rect r;
			public int order;
		}

		/// <summary>What the screen shows: for each enabled camera drawing to the screen (lowest depth first), a
		/// line with its name, then one line per thing it sees, top of the screen first: a TextMesh's text in quotes,
		/// or a named renderer's object name, each with its screen rectangle "x y w h" (pixels, Y up from the
		/// bottom, clipped to the camera's viewport). Only enabled renderers on active objects, on a layer in the
		/// camera's cullingMask, whose bounds lie at least partly in front of the camera and inside its viewport (a
		/// TextMesh without a renderer counts as the point of its position).</summary>
		public static string describeScreen()
		{
			List<Camera> cams = liveCameras().FindAll(c => c.targetTexture == null);
			// stable by depth
			List<KeyValuePair<int, Camera>> ordered = new List<KeyValuePair<int, Camera>>();
			for(int i = 0; i < cams.Count; i++) {
				ordered.Add(new KeyValuePair<int, Camera>(i, cams[i]));
			}
			ordered.Sort((a, b) => a.Value.depth != b.Value.depth ? a.Value.depth.CompareTo(b.Value.depth) : a.Key.CompareTo(b.Key));
			StringBuilder sb = new StringBuilder();
			if(ordered.Count == 0) {
				sb.Append("(no camera)\n");
				return sb.ToString();
			}
			GameObject[] objects = Player.sceneObjects();
			foreach(KeyValuePair<int, Camera> kc in ordered) {
				Camera cam = kc.Value;
				sb.Append("camera ").Append(cam.name).Append(" (depth ").Append(num(cam.depth)).Append(")\n");
				List<PictureItem> items = new List<PictureItem>();
				int order = 0;
				foreach(GameObject go in objects) {
					if(go.destroyed || !go.activeInHierarchy || (cam.cullingMask & (1 << go.layer)) == 0) {
						continue;
					}
					TextMesh tm = null;
					Renderer rend = null;
					foreach(Component c in go.componentList) {
						if(c.destroyed) {
							continue;
						}
						if(tm == null && c is TextMesh) {
							tm = (TextMesh)c;
						} else if(rend == null && c is Renderer) {
							rend = (Renderer)c;
						}
					}
					Rect r;
					if(rend != null) {
						// a renderer shrunk to nothing (scale 0) shows nothing
						if(!rend.enabled || !cam.project(rend.bounds, out r) || r.width <= 0f || r.height <= 0f) {
							continue;
						}
					} else if(tm != null) {
						if(!cam.project(new Bounds(go.transform.position, Vector3.zero), out r)) {
							continue;
						}
					} else {
						continue;
					}
					string line;
					if(tm != null && !string.IsNullOrEmpty(tm.text)) {
						line = "text \"" + oneLine(tm.text) + "\"";
					} else if(!string.IsNullOrEmpty(go.name)) {
						line = go.name;
					} else {
						continue;
					}
					PictureItem item = new PictureItem();
					item.line = line;
					item.r = r;
					item.order = order++;
					items.Add(item);
				}
				// top of the screen first, then left to right
				items.Sort((a, b) => {
					int byTop = Math.Round(b.r.yMax).CompareTo(Math.Round(a.r.yMax));
					if(byTop != 0) {
						return byTop;
					}
					int byLeft = Math.Round(a.r.xMin).CompareTo(Math.Round(b.r.xMin));
					return byLeft != 0 ? byLeft : a.order.CompareTo(b.order);
				});
				foreach(PictureItem item in items) {
					sb.Append("  ").Append(item.line).Append(' ')
						.Append(px(item.r.x)).Append(' ').Append(px(item.r.y)).Append(' ')
						.Append(px(item.r.width)).Append(' ').Append(px(item.r.height)).Append('\n');
				}
			}
			return sb.ToString();
		}

		/// <summary>The screen rectangle of world bounds b clipped to this camera's viewport; false when no part
		/// of it is in front of the camera or inside the viewport.</summary>
		private bool project(Bounds b, out Rect r)
		{
			r = new Rect(0f, 0f, 0f, 0f);
			Vector3 min = b.min, max = b.max;
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			bool any = false;
			for(int i = 0; i < 8; i++) {
				Vector3 corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
				Vector3 s = WorldToScreenPoint(corner);
				if(s.z < nearClipPlane - 1e-4f || s.z > farClipPlane) {
					continue;
				}
				any = true;
				x0 = Math.Min(x0, s.x);
				y0 = Math.Min(y0, s.y);
				x1 = Math.Max(x1, s.x);
				y1 = Math.Max(y1, s.y);
			}
			if(!any) {
				return false;
			}
			Rect view = pixelRect;
			x0 = Math.Max(x0, view.xMin);
			y0 = Math.Max(y0, view.yMin);
			x1 = Math.Min(x1, view.xMax);
			y1 = Math.Min(y1, view.yMax);
			if(x0 > x1 || y0 > y1) {
				return false;
			}
			r = new Rect(x0, y0, x1 - x0, y1 - y0);
			return true;
		}

		private static string oneLine(string s)
		{
			return s.Replace("\r\n", " / ").Replace("\n", " / ").Replace("\r", " / ");
		}

		private static string px(float v)
		{
			return ((int)Math.Round(v)).ToString(CultureInfo.InvariantCulture);
		}

		private static string num(float v)
		{
			return v.ToString("0.##", CultureInfo.InvariantCulture);
		}
	}
}
