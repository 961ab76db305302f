/*
 * Draws a polyline as one quad per segment, built from points added at runtime, and rebuilds the
 * mesh in Update as well as on each Add or Clear. With fewer than two points, Resize deactivates
 * the GameObject, which also stops Update; the next Add reactivates it through its direct call to
 * Resize. Vertices, colors, UVs and triangles share the layout of four slots per point, and
 * triangles use the same index pattern as Circle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Lines : MonoBehaviour
{
	/// <summary>
	/// Full line thickness; each side of the line is offset by half of this value.
	/// </summary>
	[SerializeField] public		float	m_Width  = 4f;
	[SerializeField] Color	m_Color = new Color(1f, 1f, 1f, 1f);

	List<Vector3> m_Points = new List<Vector3>();
	

	public	Mesh		m_Mesh;
	public	MeshFilter	m_MeshFilter;
	

	void Awake()
	{
		m_Mesh = new Mesh();
		m_MeshFilter = GetComponent<MeshFilter>();
	}


	void Update()
	{
		Resize();
	}


	public void Add(Vector3 pos)
	{
		m_Points.Add(pos);
		Resize();
	}


	public void Clear()
	{
		m_Points.Clear();
		Resize();
	}
	
	
	public void Resize()
	{
		// Deactivating here means Update no longer fires, so only Add or Clear can bring the line
		// back.
		if (m_Points.Count <= 1)
		{
			gameObject.SetActive(false);
			return;
		}

		gameObject.SetActive(true);

		m_Mesh.Clear();
		CalculateVertexs();
		CalculateTriangles(); 
		CalculateColors();
		CalculateUvs();
		m_Mesh.RecalculateNormals();
		m_Mesh.RecalculateBounds();
		m_MeshFilter.sharedMesh = m_Mesh;
		m_MeshFilter.sharedMesh.name = "Circle";
	}
	
	
	static Vector2[] T_UV = new Vector2[] { new Vector2(1f,1f), new Vector2(0f,0f), new Vector2(0f,1f), new Vector2(1f,0f) };
	
	
	public void CalculateTriangles()
	{
		int [] triangles = new int[m_Points.Count * 6];
		
		for (int i = 0; i < m_Points.Count; ++i)
		{
			triangles[6*i]   = 4*i;
			triangles[6*i+1] = 4*i+1;
			triangles[6*i+2] = 4*i+2;
			
			triangles[6*i+3] = 4*i;
			triangles[6*i+4] = 4*i+3;
			triangles[6*i+5] = 4*i+1;
		}
		
		m_Mesh.triangles = triangles;
	}
	
	
	public void CalculateVertexs()
	{
		Vector3[] vertexs = new Vector3[m_Points.Count * 4];

		Vector3	  deltaPoint0 = Vector3.zero;
		Vector3	  deltaPoint1 = Vector3.zero;

		Vector3	  deltaPoint2 = Vector3.zero;
		Vector3	  deltaPoint3 = Vector3.zero;

		for (int i = 0; i < m_Points.Count-1; ++i)
		{
			// Builds each quad by rotating local offsets (along, across) by the segment's angle in
			// the XY plane, then adding the start point. For example, from (0,0,0) to (10,0,0)
			// with width 4, the slots get (10,-2), (0,-2), (0,2) and (10,2), each with -10 added
			// to z.
			float width = m_Width / 2.0f;

			Vector3	delta = m_Points[i+1] - m_Points[i];
			// The angle uses only x and y, so any z difference between points changes only the
			// length, through Distance, and not the direction.
			float angle = Mathf.Atan2(delta.y, delta.x);

			float dis = Vector3.Distance(m_Points[i], m_Points[i+1]);

			// Every vertex is pushed 10 units toward negative z relative to its point.
			deltaPoint0.z = -10f;
			deltaPoint1.z = -10f;

			deltaPoint2.z = -10f;
			deltaPoint3.z = -10f;

			// Slot 0 is the segment's end on the -width side, computed by a standard 2D rotation:
			// x*cos - y*sin and x*sin + y*cos.
			deltaPoint0.x = (float)(dis * Math.Cos(angle) - -width * Math.Sin(angle));
			deltaPoint0.y = (float)(dis * Math.Sin(angle) + -width * Math.Cos(angle));
			vertexs[i*4] = deltaPoint0 + m_Points[i];

			deltaPoint3.x = (float)(dis * Math.Cos(angle) - width * Math.Sin(angle));
			deltaPoint3.y = (float)(dis * Math.Sin(angle) + width * Math.Cos(angle));
			vertexs[i*4+3] = deltaPoint3 + m_Points[i];

				
			// Slots 1 and 2 sit at the segment start, offset only sideways, on the -width and
			// +width sides.
			deltaPoint1.x = (float)((0   * Math.Cos(angle) - -width * Math.Sin(angle)));
			deltaPoint1.y = (float)((0   * Math.Sin(angle) + -width * Math.Cos(angle)));
			vertexs[i*4+1] = deltaPoint1 + m_Points[i];
			
			deltaPoint2.x = (float)((0   * Math.Cos(angle) - width * Math.Sin(angle)));
			deltaPoint2.y = (float)((0   * Math.Sin(angle) + width * Math.Cos(angle)));
			vertexs[i*4+2] = deltaPoint2 + m_Points[i];
		}

		m_Mesh.vertices = vertexs;
	}
	
	
	public void CalculateColors()
	{
		Color32[] colors = new Color32[m_Points.Count * 4];
		Color32	  color0 = new Color32((byte)(m_Color.r*255), (byte)(m_Color.g*255), (byte)(m_Color.b*255), (byte)(m_Color.a*255));
		
		// All vertices share a single color, so the line has no gradient.
		for (int i = 0; i < m_Points.Count*4; ++i)
		{
			colors[i] = color0;
			
		}

		m_Mesh.colors32 = colors;
	}
	
	
	public void CalculateUvs()
	{
		Vector2[] uvs = new Vector2[m_Points.Count * 4];
		
		for (int i = 0; i < m_Points.Count; ++i)
		{
			uvs[4*i] = T_UV[0];
			uvs[4*i+1] = T_UV[1];
			uvs[4*i+2] = T_UV[2];
			uvs[4*i+3] = T_UV[3];
		}
		
		m_Mesh.uv = uvs;
	}


	public void OnDestroy()
	{
		if (m_Mesh == null)
		{
			return;
		}
		
		Destroy(m_Mesh);
		m_Mesh = null;
	}
}
