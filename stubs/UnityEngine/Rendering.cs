// Stands in for Unity's rendering and physics components as state (nothing is drawn): Renderer, MeshRenderer, MeshFilter,
// Camera (simple perspective projection for WorldToScreenPoint/ScreenToWorldPoint/ScreenPointToRay), Light,
// ParticleSystem, Collider/BoxCollider with Physics.Raycast against their world bounds, Canvas, AudioSource (plays its clip for
// the clip's length at its pitch; nothing is heard); and UnityEngine.Rendering's ShadowCastingMode / ReflectionProbeUsage.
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
		public Material sharedMaterial { get => m_Shared.Length > 0 ? m_Shared[0] : null; set { m_Shared = new[] { value }; m_Instance = null; } }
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
		/// <summary>
		/// Only the first material is made into an instance here, while Unity's materials getter
		/// instantiates every shared material.
		/// </summary>
		public Material[] materials { get { if (m_Shared.Length > 0) { var m = material; } return (Material[])m_Shared.Clone(); } }
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;
		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
		public bool useLightProbes { get; set; } = true;
	}

	public class MeshRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		internal Mesh m_Mesh;
		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// Field of view and near clip plane are fixed here, while Unity's Camera lets both be set
		/// (60 and 0.3 are only its defaults).
		/// </summary>
		const float FieldOfView = 60f, NearClipPlane = 0.3f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		Rect pixelRect { get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
		float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

		/// <summary>The first enabled camera on an active object (nothing here is tagged MainCamera).</summary>
		public static Camera main => Runtime.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);

		static float HalfHeightAt(float z) => z * (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
		Vector3 WorldToViewportPoint(Vector3 p)
		{
			var t = transform;
			var l = Quaternion.Inverse(t.rotation) * (p - t.position);
			float hh = HalfHeightAt(l.z), hw = hh * aspect;
			if (Math.Abs(hh) < 1e-9f) return new Vector3(0.5f, 0.5f, l.z);
			return new Vector3(0.5f + l.x / hw * 0.5f, 0.5f + l.y / hh * 0.5f, l.z);
		}
		Vector3 ViewportToWorldPoint(Vector3 v)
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
		public Ray ScreenPointToRay(Vector3 s)
		{
			var near = ScreenToWorldPoint(new Vector3(s.x, s.y, NearClipPlane));
			// The ray starts at the camera position, while Unity's ScreenPointToRay starts its ray
			// on the near clip plane.
			return new Ray(transform.position, near - transform.position);
		}
	}

	public sealed class Light : Behaviour
	{
		public int cullingMask { get; set; } = -1;
	}

	public sealed class ParticleSystem : Component
	{
		internal bool m_Playing;
		public float duration { get; } = 5f;
		public bool playOnAwake { get; set; } = true;
		public float startSize { get; set; } = 1f;
		ParticleSystem[] Systems => gameObject.GetComponentsInChildren<ParticleSystem>(true);
		public void Play() { foreach (var p in Systems) p.m_Playing = true; }
		public void Stop() { foreach (var p in Systems) p.m_Playing = false; }
		/// <summary>
		/// Pause does nothing in this stub, so IsAlive stays true, while Unity's Pause halts the
		/// system and its children.
		/// </summary>
		public void Pause() { }
		/// <summary>Playing (it loops).</summary>
		public bool IsAlive() => Systems.Any(p => p.m_Playing);
	}

	public abstract class Collider : Component
	{
		internal bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		internal abstract Bounds bounds { get; }
		internal bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			if (!m_Enabled || !bounds.IntersectRay(ray, out var d) || d > maxDistance) return false;
			hitInfo = new RaycastHit { m_Collider = this, distance = d };
			return true;
		}
	}

	public sealed class BoxCollider : Collider
	{
		/// <summary>World-space axis-aligned box of the (scaled) collider; rotation is ignored.</summary>
		internal override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public static class Physics
	{
		/// <summary>Nearest enabled collider on an active object in layerMask whose world bounds the ray meets.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			var ray = new Ray(origin, direction);
			var hits = new List<RaycastHit>();
			foreach (Collider c in Runtime.FindObjects(typeof(Collider)))
				if (((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out var h, maxDistance)) hits.Add(h);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Count > 0;
		}
	}

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	public sealed class Canvas : Behaviour
	{
		[SerializeField] internal Camera m_Camera;
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
		/// <summary>Serialized as in Unity, so a placeholder canvas gets a camera child.</summary>
		public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] internal AudioClip m_Clip;         // the prefab's clip (a placeholder's: blank, of a set length)
		float m_Played = float.NaN;                         // seconds of the clip played before m_From (NaN: stopped)
		float m_From;                                       // the game time the playing (re)started at
		bool m_Paused;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public void Play() { m_Played = 0f; m_From = Time.time; m_Paused = false; }
		public void Pause() { if (isPlaying) { m_Played += (Time.time - m_From) * Mathf.Abs(pitch); m_Paused = true; } }
		public void UnPause() { if (m_Paused) { m_From = Time.time; m_Paused = false; } }
		public bool isPlaying => !float.IsNaN(m_Played) && !m_Paused && m_Clip != null && m_Played + (Time.time - m_From) * Mathf.Abs(pitch) < m_Clip.m_Length;
	}
}
