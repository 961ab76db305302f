/*
 * Each LateUpdate copies the source filter's shared mesh, when one is set, and writes alpha into
 * the alpha of every material color on the renderer. Setting alpha applies it immediately.
 */
using UnityEngine;

/// メッシュのアルファを変更するエフェクター (RadarOverlayEffect が各メッシュに付ける)
namespace  app.scene.maingame.map {

	public class MeshAlphaEffector : MonoBehaviour {
		[SerializeField] private float m_Alpha = 1.0f; // ローカルアルファ
		MeshFilter m_OriginalMeshFilter; // 形を写す元のメッシュ
		MeshRenderer m_MeshRenderer;
		MeshFilter m_MeshFilter;

		public float alpha {
			get { return m_Alpha; }
			set {
				m_Alpha = value;
				this.ApplyAlpha();
			}
		}

		/// 動的に変わるメッシュ(タイルエフェクト)の元
		public MeshFilter originalMeshFilter {
			get { return m_OriginalMeshFilter; }
			set { m_OriginalMeshFilter = value; }
		}

		void Awake() {
			m_MeshRenderer = this.GetComponent<MeshRenderer>();
			m_MeshFilter = this.GetComponent<MeshFilter>();
		}

		void LateUpdate() {
			// 元のメッシュの形を写す
			if (m_OriginalMeshFilter != null && m_MeshFilter != null) {
				m_MeshFilter.sharedMesh = m_OriginalMeshFilter.sharedMesh;
			}
			this.ApplyAlpha();
		}

		void ApplyAlpha() {
			if (m_MeshRenderer == null) {
				return;
			}
			// Reading materials gives this renderer its own instances, so objects that share the
			// material stay unchanged.
			foreach (var material in m_MeshRenderer.materials) {
				var color = material.color;
				color.a = m_Alpha;
				material.color = color;
			}
		}
	}
}
