// Stands in for Unity's rendering and physics components as state (nothing is drawn): Renderer, MeshRenderer, MeshFilter,
// Camera (simple perspective/orthographic projection for WorldToScreenPoint/ScreenToWorldPoint/ScreenPointToRay), Light,
// ParticleSystem, Collider/BoxCollider/SphereCollider with Physics.Raycast against their world bounds, Canvas, CanvasGroup,
// LayerMask; and UnityEngine.Rendering's ShadowCastingMode / ReflectionProbeUsage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
}

namespace UnityEngine
{
	public abstract class Renderer : Component
	{
		internal bool m_Enabled = true;
		internal Material[] m_Shared = new Material[0];
		[NonSerialized] internal Material m_Instance;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isVisible => m_Enabled && IsAlive && m_GameObject.activeInHierarchy;
		public Material sharedMaterial { get => m_Shared.Length > 0 ? m_Shared[0] : null; set { m_Shared = new[] { value }; m_Instance = null; } }
		public Material[] sharedMaterials { get => (Material[])m_Shared.Clone(); set { m_Shared = value ?? new Material[0]; m_Instance = null; } }
		/// <summary>As Unity: the first get makes this renderer's own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (m_Instance == null || !ReferenceEquals(sharedMaterial, m_Instance))
				{
					var src = sharedMaterial;
					var inst = src != null ? new Material(src) { name = src.name + " (Instance)" } : new Material { name = "Default-Material (Instance)" };
					if (m_Shared.Length == 0) m_Shared = new[] { inst }; else m_Shared[0] = inst;
					m_Instance = inst;
				}
				return m_Instance;
			}
			set { sharedMaterial = value; m_Instance = value; }
		}
		public Material[] materials { get { if (m_Shared.Length > 0) { var m = material; } return (Material[])m_Shared.Clone(); } set => sharedMaterials = value; }
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
		public bool useLightProbes { get; set; } = true;
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		internal Mesh m_Mesh;
		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
		public Mesh mesh
		{
			get { if (m_Mesh == null) m_Mesh = new Mesh(); return m_Mesh; }
			set => m_Mesh = value;
		}
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public Texture targetTexture { get; set; }
		public Rect pixelRect { get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;
		public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

		/// <summary>The first enabled camera tagged MainCamera (else the first enabled camera) on an active object.</summary>
		public static Camera main
		{
			get
			{
				var cams = allCameras;
				return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
			}
		}
		public static Camera[] allCameras => Runtime.FindObjects(typeof(Camera)).Cast<Camera>().Where(c => c.isActiveAndEnabled).ToArray();
		public static int allCamerasCount => allCameras.Length;

		float HalfHeightAt(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var t = transform;
			var l = Quaternion.Inverse(t.rotation) * (p - t.position);
			float hh = HalfHeightAt(l.z), hw = hh * aspect;
			if (Math.Abs(hh) < 1e-9f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / hw * 0.5f, 0.5f + l.y / hh * 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var t = transform;
			float hh = HalfHeightAt(v.z), hw = hh * aspect;
			var l = new Vector3((v.x - 0.5f) * 2f * hw, (v.y - 0.5f) * 2f * hh, v.z);
			return t.position + t.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			var r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var r = pixelRect;
			return ViewportToWorldPoint(new Vector3(r.width == 0 ? 0 : (s.x - r.x) / r.width, r.height == 0 ? 0 : (s.y - r.y) / r.height, s.z));
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { var r = pixelRect; return new Vector3(r.width == 0 ? 0 : (s.x - r.x) / r.width, r.height == 0 ? 0 : (s.y - r.y) / r.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { var r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Ray ScreenPointToRay(Vector3 s)
		{
			var near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.forward);
			return new Ray(transform.position, near - transform.position);
		}
		public Ray ViewportPointToRay(Vector3 v) => ScreenPointToRay(ViewportToScreenPoint(v));
		public void Render() { }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Directional;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public int cullingMask { get; set; } = -1;
	}

	public sealed class ParticleSystem : Component
	{
		internal bool m_Playing, m_Paused;
		internal float m_PlayTime;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public float time => m_Playing ? Time.time - m_PlayTime : 0f;
		public int particleCount => m_Playing ? 1 : 0;
		public bool isPlaying => m_Playing && !m_Paused;
		public bool isPaused => m_Paused;
		public bool isStopped => !m_Playing;
		ParticleSystem[] Systems(bool withChildren) => withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		public void Play() => Play(true);
		public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) { if (!p.m_Playing || p.m_Paused) { if (!p.m_Paused) p.m_PlayTime = Time.time; p.m_Playing = true; p.m_Paused = false; } } }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.m_Playing = false; p.m_Paused = false; } }
		public void Pause() => Pause(true);
		public void Pause(bool withChildren) { foreach (var p in Systems(withChildren)) if (p.m_Playing) p.m_Paused = true; }
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
		/// <summary>Playing and (looping, paused, or within duration + lifetime since Play).</summary>
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) => Systems(withChildren).Any(p => p.m_Playing && (p.loop || p.m_Paused || Time.time - p.m_PlayTime < p.duration + p.startLifetime));
	}

	public abstract class Collider : Component
	{
		internal bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger { get; set; }
		public abstract Bounds bounds { get; }
		internal virtual bool Intersect(Ray r, out float d) => bounds.IntersectRay(r, out d);
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			if (!m_Enabled || !Intersect(ray, out var d) || d > maxDistance) return false;
			hitInfo = new RaycastHit { m_Collider = this, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
			return true;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>World-space axis-aligned box of the (scaled) collider; rotation is ignored.</summary>
		public override Bounds bounds
		{
			get
			{
				var t = transform;
				var s = Vector3.Scale(size, t.lossyScale);
				return new Bounds(t.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2f);
		internal override bool Intersect(Ray r, out float d)
		{
			d = 0;
			var c = transform.TransformPoint(center);
			var m = r.origin - c;
			float b = Vector3.Dot(m, r.direction), cc = Vector3.Dot(m, m) - WorldRadius * WorldRadius;
			if (cc > 0 && b > 0) return false;
			float disc = b * b - cc;
			if (disc < 0) return false;
			d = Math.Max(0, -b - (float)Math.Sqrt(disc));
			return true;
		}
	}

	public struct LayerMask
	{
		int m_Mask;
		public int value { get => m_Mask; set => m_Mask = value; }
		public static implicit operator int(LayerMask m) => m.m_Mask;
		public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
		public static string LayerToName(int layer) => layer == 0 ? "Default" : layer == 5 ? "UI" : "";
		public static int NameToLayer(string name) => name == "Default" ? 0 : name == "UI" ? 5 : -1;
		public static int GetMask(params string[] names) { int m = 0; foreach (var n in names) { var l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public const int IgnoreRaycastLayer = 4;
		public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(new Ray(origin, direction), out _, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Ray ray) => Raycast(ray, out _, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
		/// <summary>Nearest enabled collider on an active object in layerMask whose world bounds the ray meets.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			var all = RaycastAll(ray, maxDistance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
			return all.Length > 0;
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Runtime.FindObjects(typeof(Collider)))
				if (((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out var h, maxDistance)) hits.Add(h);
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		[SerializeField] internal Camera m_Camera;
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
		/// <summary>Serialized as in Unity, so a placeholder canvas gets a camera child.</summary>
		public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public bool pixelPerfect { get; set; }
		public float planeDistance { get; set; } = 100f;
		public float scaleFactor { get; set; } = 1f;
		public string sortingLayerName { get; set; } = "Default";
		public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
		public Canvas rootCanvas { get { Canvas r = this; for (var t = transform.parent; t != null; t = t.parent) { var c = t.m_GameObject.FindComponent(typeof(Canvas)) as Canvas; if (c != null) r = c; } return r; } }
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public sealed class CanvasRenderer : Component
	{
		float m_Alpha = 1f;
		Color m_Color = Color.white;
		public void SetAlpha(float a) => m_Alpha = a;
		public float GetAlpha() => m_Alpha;
		public void SetColor(Color c) => m_Color = c;
		public Color GetColor() => m_Color;
		public bool cull { get; set; }
	}
}
