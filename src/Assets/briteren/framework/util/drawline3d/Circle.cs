/*
 * Builds a flat ring mesh each frame, both in play mode and in the editor, as one quad per segment
 * between an inner radius (m_Radius0) and an outer radius (m_Radius1). Resize clears the mesh and
 * refills it in a fixed order: vertices first, so that the triangle indices that follow point at
 * data that exists. Then it adds colors and UVs, recomputes normals and bounds, and hands the mesh
 * to the MeshFilter. Each quad owns four vertices, in slots 4i to 4i+3, and the color, UV and
 * triangle arrays all rely on that same slot layout.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class Circle : MonoBehaviour
{
	
	/// <summary>
	/// When false, the ring lies in the XY plane at z = m_OtherAxis; when true, it lies in the XZ
	/// plane at y = m_OtherAxis.
	/// </summary>
	[SerializeField] bool	m_XZ;				// 线是否垂直与Z平面
	[SerializeField]int	m_OtherAxis;			// 另一个轴的值
	/// <summary>
	/// Number of ring segments; for example, 6 gives 24 vertices, 36 triangle indices and 60-degree
	/// steps.
	/// </summary>
	[SerializeField] int	m_PointCount = 6;

	[SerializeField] Color	m_Color0 = new Color(1f, 1f, 1f, 1f);
	[SerializeField] Color	m_Color1 = new Color(1f, 1f, 1f, 1f);

	[SerializeField] float	m_Radius0 = 8f;
	[SerializeField] float	m_Radius1 = 8f;

	
	
	public int pointCount
	{
		get	{ return m_PointCount; }
		set { m_PointCount = value; }
	}

	
	public int otherAxis
	{
		get	{ return m_OtherAxis; }
		set { m_OtherAxis = value; }
	}


	public float radius0
	{
		get { return m_Radius0; }
		set { m_Radius0 = value; }
	}

	public float radius1
	{
		get { return m_Radius1; }
		set { m_Radius1 = value; }
	}


	public	Mesh		m_Mesh;
	public	MeshFilter	m_MeshFilter;
	

	void Awake()
	{
		// Awake must run before Resize, since Resize writes into this mesh; the object also needs
		// a MeshFilter.
		m_Mesh = new Mesh();
		m_MeshFilter = GetComponent<MeshFilter>();
	}


	void Update()
	{
		Resize();
	}
	
	
	public void Resize()
	{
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
		int [] triangles = new int[m_PointCount * 6];
		
		for (int i = 0; i < m_PointCount; ++i)
		{
			// Each quad forms triangles (4i, 4i+1, 4i+2) and (4i, 4i+3, 4i+1), which cover the
			// segment from the inner to the outer edge.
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
		Vector3[] vertexs = new Vector3[m_PointCount * 4];
		Vector3	  tmpPoint = Vector3.zero;
		
		if (m_XZ == false)
		{
			tmpPoint.z = m_OtherAxis;
			
			for (int i = 0; i < m_PointCount; ++i)
			{
				// Slots 0 and 2 sit at the segment's end angle, and slots 3 and 1 at its start
				// angle. The modulo wraps the last segment's end to 0 degrees, which is the same
				// point as 360 degrees; with 6 points, segment 0 spans 0 to 60 degrees.
				double angle = (360.0 / m_PointCount) * ((i+1) % m_PointCount) / 180.0 * Math.PI;
				
	            // Slot 0 takes the outer radius and slot 2 the inner radius at the end angle.
	            tmpPoint.x = (float)(Math.Cos(angle) * m_Radius1);
	            tmpPoint.y = (float)(Math.Sin(angle) * m_Radius1);
				vertexs[i*4] = tmpPoint;
				
				tmpPoint.x = (float)(Math.Cos(angle) * m_Radius0);
			    tmpPoint.y = (float)(Math.Sin(angle) * m_Radius0);
				vertexs[i*4+2] = tmpPoint;
				
	            angle = (360.0 / m_PointCount) * i / 180 * Math.PI;
				
	            // Slot 3 takes the outer radius and slot 1 the inner radius at the start angle.
	            tmpPoint.x = (float)(Math.Cos(angle) * m_Radius1);
	            tmpPoint.y = (float)(Math.Sin(angle) * m_Radius1);
				vertexs[i*4+3] = tmpPoint;
				
	            tmpPoint.x = (float)(Math.Cos(angle) * m_Radius0);
			    tmpPoint.y = (float)(Math.Sin(angle) * m_Radius0);
				vertexs[i*4+1] = tmpPoint;
			}

		}
		else
		{
			tmpPoint.y = m_OtherAxis;
			
			for (int i = 0; i < m_PointCount; ++i)
			{
				// The XZ branch skips the modulo; its last end angle of 360 degrees lands on the
				// same point as 0 degrees.
				double angle = (360.0 / m_PointCount) * (i+1) / 180 * Math.PI;

				tmpPoint.x = (float)(Math.Cos(angle) * m_Radius1);
				tmpPoint.z = (float)(Math.Sin(angle) * m_Radius1);
				vertexs[i*4] = tmpPoint;

				tmpPoint.x = (float)(Math.Cos(angle) * m_Radius0);
				tmpPoint.z = (float)(Math.Sin(angle) * m_Radius0);
				vertexs[i*4+2] = tmpPoint;

				angle = (360.0 / m_PointCount) * i / 180 * Math.PI;

				tmpPoint.x = (float)(Math.Cos(angle) * m_Radius1);
				tmpPoint.z = (float)(Math.Sin(angle) * m_Radius1);
				vertexs[i*4+3] = tmpPoint;

				tmpPoint.x = (float)(Math.Cos(angle) * m_Radius0);
				tmpPoint.z = (float)(Math.Sin(angle) * m_Radius0);
				vertexs[i*4+1] = tmpPoint;
			}
		}
		
		m_Mesh.vertices = vertexs;
	}
	
	
	public void CalculateColors()
	{
		Color32[] colors = new Color32[m_PointCount * 4];
		// Converts each float channel to a byte by truncation; for example, 0.5 becomes 127 and
		// 1.0 becomes 255.
		Color32	  color0 = new Color32((byte)(m_Color0.r*255), (byte)(m_Color0.g*255), (byte)(m_Color0.b*255), (byte)(m_Color0.a*255));
		
		for (int i = 0; i < m_PointCount; ++i)
		{
			// Inner-radius slots (1 and 2) take m_Color0, so colors blend across the ring's width
			// toward m_Color1.
			colors[4*i+1] = color0;
			colors[4*i+2] = color0;
		}
		
		Color32	  color1 = new Color32((byte)(m_Color1.r*255), (byte)(m_Color1.g*255), (byte)(m_Color1.b*255), (byte)(m_Color1.a*255));
		
		for (int i = 0; i < m_PointCount; ++i)
		{
			// Outer-radius slots (0 and 3) take m_Color1.
			colors[4*i] = color1;
			colors[4*i+3] = color1;
		}
		
		m_Mesh.colors32 = colors;
	}
	
	
	public void CalculateUvs()
	{
		Vector2[] uvs = new Vector2[m_PointCount * 4];
		
		for (int i = 0; i < m_PointCount; ++i)
		{
			// Each quad reuses the same four UV corners from T_UV, so a texture repeats once per
			// segment.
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
		
		// Destroy is used in play mode and DestroyImmediate in edit mode, where Destroy is not
		// allowed; this prevents leaking the mesh created in Awake.
		if (Application.isPlaying)
		{
			Destroy(m_Mesh);
		}
		else
		{
			DestroyImmediate(m_Mesh);
		}
		m_Mesh = null;
	}
}
