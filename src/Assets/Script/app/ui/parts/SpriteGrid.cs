/*
 * Base for sprites drawn as a custom mesh of a given size: it holds the mesh, size, color and
 * pivot, creates the mesh in Awake and then calls the virtual Resize. Resize and the Calculate and
 * Color hooks are empty here for subclasses to fill. GetLocalPosition converts the object's local
 * position from its own pivot to any other pivot of the same rectangle.
 */
using UnityEngine;
using app.ast;
using SmoothMoves;
using Sprite = SmoothMoves.Sprite;

namespace app.ui.parts
{
	[ExecuteInEditMode, RequireComponent (typeof (Sprite))]
	public class SpriteGrid : SpriteEx 
	{
		// FixedSizeの伸縮方向
		public enum Movement {
			Vertical,		// 縦長の伸縮が基本
			Horizontal,		// 横長の伸縮が基本
		};
		
		public enum Pivot {
			TopLeft,
			TopCentor,
			TopRight,
			Left,
			Centor,
			Right,
			ButtomLeft,
			ButtomCentor,
			ButtomRight,
		};

		/// <summary>
		/// Created in Awake; subclasses write into it from Resize and Color.
		/// </summary>
		protected Mesh m_Mesh;

		[SerializeField]
		public Vector3 m_Size = Vector3.zero;

		[SerializeField]
		public Color m_Color = new Color (1, 1, 1, 1);

		[SerializeField]
		public Pivot m_Pivot = Pivot.Centor;
		
		/// <summary>
		/// Read-only here; subclasses set m_Size through Resize.
		/// </summary>
		public Vector3 size {
			get {
				return m_Size;
			}
		}
		
		/// <summary>
		/// The mesh has to exist before the forced Resize, since an overriding Resize writes into
		/// it.
		/// </summary>
		protected override void Awake () 
		{
			base.Awake ();
			m_Mesh = new Mesh ();
			Resize (m_Size, true);
		}
		
		protected override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// Inspector changes run the renderer visibility check from SpriteEx.Update.
		/// </summary>
		protected virtual void OnValidate ()
		{
			Update();
		}

		public virtual void Resize (Vector3 size, bool force=false)
		{
		}
		
		protected virtual void Color (Color color)
		{
		}
		
		protected virtual void CalculateColors ()
		{
		}
		
		protected virtual void CalculateUVs ()
		{
		}
		
		protected virtual void CalculateVertices ()
		{
		}

		/// <summary>
		/// selfPivotMove goes from this object's pivot to the top-left corner, and movePivotMove
		/// goes from there to _pivot, with y negative downward. Example: size (200,100), m_Pivot
		/// Centor, local position (0,0) and _pivot TopLeft give (-100,50) + (0,0) = (-100,50). It
		/// uses m_Size as stored, without sprite.scale.
		/// </summary>
		public virtual Vector2 GetLocalPosition(Pivot _pivot)
		{
			Vector2 selfPivotMove = Vector2.zero;
			switch (m_Pivot) {
			case SpriteGrid.Pivot.TopLeft:
				selfPivotMove.x = 0;
				selfPivotMove.y = 0;
				break;
			case SpriteGrid.Pivot.TopCentor:
				selfPivotMove.x = -(size.x/2f);
				selfPivotMove.y = 0;
				break;
			case SpriteGrid.Pivot.TopRight:
				selfPivotMove.x = -size.x;
				selfPivotMove.y = 0;
				break;
			case SpriteGrid.Pivot.Left:
				selfPivotMove.x = 0;
				selfPivotMove.y = size.y/2f;
				break;
			case SpriteGrid.Pivot.Centor:
				selfPivotMove.x = -(size.x/2f);
				selfPivotMove.y = size.y/2f;
				break;
			case SpriteGrid.Pivot.Right:
				selfPivotMove.x = -size.x;
				selfPivotMove.y = size.y/2f;
				break;
			case SpriteGrid.Pivot.ButtomLeft:
				selfPivotMove.x = 0;
				selfPivotMove.y = size.y;
				break;
			case SpriteGrid.Pivot.ButtomCentor:
				selfPivotMove.x = -(size.x/2f);
				selfPivotMove.y = size.y;
				break;
			case SpriteGrid.Pivot.ButtomRight:
				selfPivotMove.x = -size.x;
				selfPivotMove.y = size.y;
				break;
			}
			
			Vector2 movePivotMove = Vector2.zero;
			switch (_pivot) {
			case SpriteGrid.Pivot.TopLeft:
				movePivotMove.x = 0;
				movePivotMove.y = 0;
				break;
			case SpriteGrid.Pivot.TopCentor:
				movePivotMove.x = size.x/2f;
				movePivotMove.y = 0;
				break;
			case SpriteGrid.Pivot.TopRight:
				movePivotMove.x = size.x;
				movePivotMove.y = 0;
				break;
			case SpriteGrid.Pivot.Left:
				movePivotMove.x = 0;
				movePivotMove.y = -(size.y/2f);
				break;
			case SpriteGrid.Pivot.Centor:
				movePivotMove.x = size.x/2f;
				movePivotMove.y = -(size.y/2f);
				break;
			case SpriteGrid.Pivot.Right:
				movePivotMove.x = size.x;
				movePivotMove.y = -(size.y/2f);
				break;
			case SpriteGrid.Pivot.ButtomLeft:
				movePivotMove.x = 0;
				movePivotMove.y = -size.y;
				break;
			case SpriteGrid.Pivot.ButtomCentor:
				movePivotMove.x = size.x/2f;
				movePivotMove.y = -size.y;
				break;
			case SpriteGrid.Pivot.ButtomRight:
				movePivotMove.x = size.x;
				movePivotMove.y = -size.y;
				break;
			}
			
			return ((Vector2)transform.localPosition) + selfPivotMove + movePivotMove;
		}

	}
}
