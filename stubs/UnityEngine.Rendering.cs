// Stand-in for the Unity engine's camera, screen and renderers. Nothing is drawn: one orthographic main
// camera over a fixed portrait screen, renderers that know whether they are in its view (and send
// OnBecameVisible/OnBecameInvisible when that changes), and materials, sprites and particles that keep
// the values set on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>Half the view's height in world units.</summary>
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in EngineHost.SceneObjects())
				{
					if (!go.activeInHierarchy) continue;
					var c = go.GetComponent<Camera>();
					if (c == null || !c.enabled) continue;
					if (go.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
				c.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, c.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(((position.x - c.x) / HalfWidth + 1f) / 2f * Screen.width,
				((position.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, position.z - c.z);
		}

		/// <summary>The world rectangle the camera sees.</summary>
		internal Rect ViewRect
		{
			get
			{
				Vector3 c = transform.position;
				return new Rect(c.x - HalfWidth, c.y - orthographicSize, HalfWidth * 2, orthographicSize * 2);
			}
		}

		internal static bool InView(Bounds b) { return InView(b, main); }

		internal static bool InView(Bounds b, Camera cam)
		{
			if (cam == null) return false;
			Rect v = cam.ViewRect;
			return b.max.x >= v.x && b.min.x <= v.x + v.width && b.max.y >= v.y && b.min.y <= v.y + v.height;
		}
	}

	public struct Plane
	{
		internal Rect view;
	}

	public static class GeometryUtility
	{
		/// <summary>An orthographic camera's frustum, seen from the front: its view rectangle.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			return new[] { new Plane { view = camera.ViewRect } };
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Rect v = planes[0].view;
			return bounds.max.x >= v.x && bounds.min.x <= v.x + v.width && bounds.max.y >= v.y && bounds.min.y <= v.y + v.height;
		}
	}

	public class Material : Object
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
			if (name == "_Color") color = value;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[NonSerialized] Material _material;
		[NonSerialized] bool visible;

		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		public bool isVisible { get { return visible; } }

		/// <summary>The renderer's extent: its object's collider when it has one, else one unit square.</summary>
		internal Bounds RenderBounds
		{
			get
			{
				var col = gameObject.GetComponent<Collider2D>();
				if (col != null) return col.bounds;
				Vector3 p = transform.position;
				return new Bounds(new Vector3(p.x, p.y, 0), new Vector3(1, 1, 0));
			}
		}

		internal static void StepVisibility()
		{
			Camera cam = Camera.main;
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				foreach (Component c in go.components.ToArray())
				{
					var r = c as Renderer;
					if (r == null || r.destroyed) continue;
					// A new object is first drawn once its scripts have started (they colour it in Start).
					if (go.activeInHierarchy && go.components.Any(x => x is MonoBehaviour && !x.started && ((MonoBehaviour)x).isActiveAndEnabled)) continue;
					bool now = go.activeInHierarchy && r.enabled && Camera.InView(r.RenderBounds, cam);
					if (now == r.visible) continue;
					r.visible = now;
					if (go.activeInHierarchy) go.SendMessageInternal(now ? "OnBecameVisible" : "OnBecameInvisible", null);
				}
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1, 1, 1, 1);
		public bool flipX;
	}

	public sealed class ParticleSystem : Component
	{
		public Color startColor = new Color(1, 1, 1, 1);
		public bool loop;
	}
}
