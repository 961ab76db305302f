/*
 * Draws the sprite's atlas image as a nine-slice mesh: a 4 by 4 grid of vertices whose outer cells
 * keep the fixed margins m_Left, m_Right, m_Top and m_Buttom while the middle row and column
 * stretch to fill m_Size. Resize is the one entry point for a rebuild. It stores the size and,
 * once a sprite with an atlas is present, refills the shared colors, vertexs and uvs arrays
 * through CalculateColors, CalculateVertices and CalculateUVs. It then writes them, with the fixed
 * triangle list, into m_Mesh, which the base class creates in Awake. Color changes only refill the
 * color array and push it to the mesh.
 */
using UnityEngine;
using app.ast;
using SmoothMoves;
using Sprite = SmoothMoves.Sprite;

namespace app.ui.parts
{
	[ExecuteInEditMode, RequireComponent(typeof(Sprite)), AddComponentMenu("Zenvitia5/Sprite9Grid")]
	public class Sprite9Grid : SpriteGrid
	{
		/// <summary>
		/// Four vertex columns times four vertex rows; every per-vertex array and every loop below
		/// depends on this count.
		/// </summary>
		static int POINT_COUNT = 16;

		/// <summary>
		/// Margins in the sprite's own units; CalculateVertices and CalculateUVs both multiply them
		/// by sprite.scale before use.
		/// </summary>
		[SerializeField]
		public float m_Left;
		public float m_Right;
		public float m_Top;
		public float m_Buttom;

		/// <summary>
		/// Work arrays reused on every rebuild and handed to m_Mesh; index = row * 4 + column, with
		/// row 0 at the bottom edge and column 0 at the left edge.
		/// </summary>
		Color32[] colors = new Color32[POINT_COUNT];
		Vector2[] uvs = new Vector2[POINT_COUNT];
		Vector3[] vertexs = new Vector3[POINT_COUNT];

		/// <summary>
		/// Two triangles per cell for nine cells, 54 indices in all; each commented group of six
		/// triangles spans the three cells between two neighbouring vertex rows, e.g. 0,4,5 and
		/// 5,1,0 close the cell bounded by vertices 0, 1, 4 and 5.
		/// </summary>
		static int[] m_Triangles = {
			// ========== col 1 =========
			0,4,5,

			5,1,0,

			1,5,6,

			6,2,1,

			2,6,7,

			7,3,2,

			// ========== col 2 ==========
			4,8,9,

			9,5,4,

			5,9,10,

			10,6,5,

			6,10,11,

			11,7,6,

			// ========== col 3 ==========
			8,12,13,

			13,9,8,

			9,13,14,

			14,10,9,

			10,14,15,

			15,11,10
		};
		
		public override Color color {
			get {
				return m_Color;
			}
			// Stores the color and refreshes every vertex color in the existing mesh without
			// rebuilding vertices or UVs.
			set {
				m_Color = value;
				Color(value);
				m_Mesh.colors32 = colors;
			}
		}

		/// <summary>
		/// Resets the arrays before base.Awake, because SpriteGrid.Awake creates m_Mesh and already
		/// calls this class's Resize through the virtual call; the forced Resize afterwards
		/// rebuilds the mesh again with the same m_Size.
		/// </summary>
		protected override void Awake()
		{
			for (int i = 0; i < POINT_COUNT; i++) {
				colors[i] = new Color32(255, 255, 255, 255);
			}

			for (int i = 0; i < POINT_COUNT; i++) {
				uvs[i] = new Vector2(0, 0);
			}

			for (int i = 0; i < POINT_COUNT; i++) {
				vertexs[i] = new Vector3(0, 0, 0);
			}

			base.Awake();
			
			Resize(m_Size, true);
		}
		
		/// <summary>
		/// Replaces the base behaviour with a forced rebuild so inspector edits to margins, pivot,
		/// color or size show at once; while m_Mesh is still null only the arrays are recalculated.
		/// </summary>
		protected override void OnValidate()
		{
			Resize(m_Size, true);
		}

		public override void Resize(Vector3 inSize, bool force=false)
		{
			// Without force, an unchanged size skips the rebuild, so margin or pivot changes need
			// force = true to show.
			if (!force && m_Size == inSize) {
				return;
			}
			// The size is stored before the sprite checks, so it is kept even when no mesh can be
			// built yet.
			m_Size = inSize;

			if (sprite == null) {
				return;
			}
			if (sprite.atlas == null) {
				return;
			}

			// CalculateUVs reads sprite.atlas, which the two checks above ensure is set.
			CalculateColors();
			CalculateVertices();
			CalculateUVs();

			MeshFilter meshFilter = GetComponent<MeshFilter>();

				if (m_Mesh != null) {
					// Clear drops the old arrays first, so the new vertices and triangles are not
					// checked against stale data.
					m_Mesh.Clear();
					m_Mesh.vertices = vertexs;
					m_Mesh.triangles = m_Triangles;
					m_Mesh.uv = uvs;
					m_Mesh.colors32 = colors;
					m_Mesh.RecalculateNormals();
					m_Mesh.RecalculateBounds();
					meshFilter.sharedMesh = m_Mesh;
					meshFilter.sharedMesh.name = "Sprite9Grid";
				}
		}
		
		/// <summary>
		/// Stores the color, fills all sixteen entries with it and pushes only the color array to
		/// the mesh.
		/// </summary>
		protected override void Color(Color color)
		{
			m_Color = color;
			CalculateColors();
			m_Mesh.colors32 = colors;
		}
		
		protected override void CalculateColors()
		{
			// Channels in 0..1 are scaled to 0..255 and truncated, e.g. 0.5 gives 127; every
			// vertex gets the same value, so the grid is tinted evenly.
			Color32 color32 = new Color32(
				(byte)(m_Color.r * 255),
				(byte)(m_Color.g * 255),
				(byte)(m_Color.b * 255),
				(byte)(m_Color.a * 255)
				);

			for (int i = 0; i < POINT_COUNT; i++) {
				colors[i] = color32;
			}
		}
		
		protected override void CalculateUVs()
		{
			// Atlas rect of the current texture in UV space; x0,y0 is its lower corner and x2,y2
			// the opposite one.
			Rect rect = sprite.atlas.uvs[sprite._textureIndex];

			Vector2 p0 = new Vector2(rect.x, rect.y);
			Vector2 p2 = new Vector2(rect.x + rect.width, rect.y + rect.height);
			
			float x0 = p0.x;
			float y0 = p0.y;
			float x2 = p2.x;
			float y2 = p2.y ;

			float totalWidth = x2 - x0;
			float totalHeight = y2 - y0;

			float right = m_Right * sprite.scale.x;
			float left = m_Left * sprite.scale.x;
			float top = m_Top * sprite.scale.y;
			float buttom = m_Buttom * sprite.scale.y;

			// Converts a scaled margin to UV units through the ratio totalWidth / sprite.size,
			// e.g. sprite.size.x 100, totalWidth 0.25, m_Left 10, scale 1: l = 10 / (100 / 0.25) =
			// 0.025.
			float l = left / (sprite.size.x / totalWidth);
			float r = right / (sprite.size.x / totalWidth);
			float t = top / (sprite.size.y / totalHeight);
			float b = buttom / ( sprite.size.y / totalHeight);

			// Column UVs are the outer left edge, the left margin, the right margin and the outer
			// right edge, repeated for each of the four rows.
			for (int i=0; i<4; i++) {
				uvs[0 + (i*4)].x = x0;
				uvs[1 + (i*4)].x = x0 + l;
				uvs[2 + (i*4)].x = x2 - r;
				uvs[3 + (i*4)].x = x2;
			}

			// Row UVs climb from y0: row 1 is offset upward by t and row 2 sits b below y2.
			for (int i=0; i<4; i++) {
				uvs[i].y = y0;
			}
			for (int i=4; i<8; i++) {
				uvs[i].y = y0 + t;
			}
			for (int i=8; i<12; i++) {
				uvs[i].y = y2 - b;
			}
			for (int i=12; i<16; i++) {
				uvs[i].y = y2;
			}
		}
		
		protected override void CalculateVertices()
		{
			// Outer extents in local units; the margins are scaled by the same factors, so they
			// keep their ratio to the size.
			float horizontal = size.x * sprite.scale.x;
			float vertical = size.y * sprite.scale.y;
			
			float right = m_Right * sprite.scale.x;
			float left = m_Left * sprite.scale.x;
			float top = m_Top * sprite.scale.y;
			float buttom = m_Buttom * sprite.scale.y;
			
			// Every vertex gets size.z as its depth, so the grid stays flat.
			for (int i=0; i<POINT_COUNT; i++) {
				vertexs[i].z = size.z;
			}

			float horizontalLeft1 = 0;
			float horizontalLeft2 = 0;
			float horizontalRight1 = 0;
			float horizontalRight2 = 0;
			float virticalTop1 = 0;
			float virticalTop2 = 0;
			float virticalButtom2 = 0;
			float virticalButtom3 = 0;
			
			// Each pivot chooses where the local origin sits on the outer rectangle, with y
			// growing upward, so top pivots put the top edge at 0. Example for Centor with
			// horizontal 200, left 20, right 20, vertical 100, top 10 and buttom 10: x = -100,
			// -80, 80, 100 and y = 50, 40, -40, -50. An m_Pivot outside these nine values leaves
			// every coordinate at 0.
			switch (m_Pivot) {
			case Pivot.TopLeft:
				horizontalLeft1 = 0;
				horizontalLeft2 = left;
				horizontalRight1 = horizontal - right;
				horizontalRight2 = horizontal;
				virticalTop1 = 0;
				virticalTop2 = -top;
				virticalButtom2 = -vertical + buttom;
				virticalButtom3 = -vertical;
				break;
			case Pivot.TopCentor:
				horizontalLeft1 = -(horizontal/2f);
				horizontalLeft2 = -(horizontal/2f) + left;
				horizontalRight1 = (horizontal/2f) - right;
				horizontalRight2 = (horizontal/2f);
				virticalTop1 = 0;
				virticalTop2 = -top;
				virticalButtom2 = -vertical + buttom;
				virticalButtom3 = -vertical;
				break;
			case Pivot.TopRight:
				horizontalLeft1 = -horizontal;
				horizontalLeft2 = -horizontal + left;
				horizontalRight1 = -right;
				horizontalRight2 = 0;
				virticalTop1 = 0;
				virticalTop2 = -top;
				virticalButtom2 = -vertical + buttom;
				virticalButtom3 = -vertical;
				break;
			case Pivot.Left:
				horizontalLeft1 = 0;
				horizontalLeft2 = left;
				horizontalRight1 = horizontal - right;
				horizontalRight2 = horizontal;
				virticalTop1 = vertical/2f;
				virticalTop2 = (vertical/2f) - top;
				virticalButtom2 = -(vertical/2f) + buttom;
				virticalButtom3 = -(vertical/2f);
				break;
			case Pivot.Centor:
				horizontalLeft1 = -(horizontal/2f);
				horizontalLeft2 = -(horizontal/2f) + left;
				horizontalRight1 = (horizontal/2f) - right;
				horizontalRight2 = (horizontal/2f);
				virticalTop1 = vertical/2f;
				virticalTop2 = (vertical/2f) - top;
				virticalButtom2 = -(vertical/2f) + buttom;
				virticalButtom3 = -(vertical/2f);
				break;
			case Pivot.Right:
				horizontalLeft1 = -horizontal;
				horizontalLeft2 = -horizontal + left;
				horizontalRight1 = -right;
				horizontalRight2 = 0;
				virticalTop1 = vertical/2f;
				virticalTop2 = (vertical/2f) - top;
				virticalButtom2 = -(vertical/2f) + buttom;
				virticalButtom3 = -(vertical/2f);
				break;
			case Pivot.ButtomLeft:
				horizontalLeft1 = 0;
				horizontalLeft2 = left;
				horizontalRight1 = horizontal - right;
				horizontalRight2 = horizontal;
				virticalTop1 = vertical;
				virticalTop2 = vertical - top;
				virticalButtom2 = buttom;
				virticalButtom3 = 0;
				break;
			case Pivot.ButtomCentor:
				horizontalLeft1 = -(horizontal/2f);
				horizontalLeft2 = -(horizontal/2f) + left;
				horizontalRight1 = (horizontal/2f) - right;
				horizontalRight2 = (horizontal/2f);
				virticalTop1 = vertical;
				virticalTop2 = vertical - top;
				virticalButtom2 = buttom;
				virticalButtom3 = 0;
				break;
			case Pivot.ButtomRight:
				horizontalLeft1 = -horizontal;
				horizontalLeft2 = -horizontal + left;
				horizontalRight1 = -right;
				horizontalRight2 = 0;
				virticalTop1 = vertical;
				virticalTop2 = vertical - top;
				virticalButtom2 = buttom;
				virticalButtom3 = 0;
				break;
			}

			// Same column layout as the UVs, so mesh column c shows atlas column c.
			for (int i=0; i<4; i++) {
				vertexs[0 + (i*4)].x = horizontalLeft1;
				vertexs[1 + (i*4)].x = horizontalLeft2;
				vertexs[2 + (i*4)].x = horizontalRight1;
				vertexs[3 + (i*4)].x = horizontalRight2;
			}

			// Rows go from bottom to top: outer bottom, bottom margin, top margin, outer top.
			for (int i=0; i<4; i++) {
				vertexs[i].y = virticalButtom3;
			}
			for (int i=4; i<8; i++) {
				vertexs[i].y = virticalButtom2;
			}
			for (int i=8; i<12; i++) {
				vertexs[i].y = virticalTop2;
			}
			for (int i=12; i<16; i++) {
				vertexs[i].y = virticalTop1;
			}
		}
	}
}
