/*
 * Builds a four-vertex quad mesh and keeps it in step with its settings, in the editor and at
 * runtime. Each property setter marks the mesh dirty only when the value actually changes. Update
 * then calls Resize on each frame while the mesh is dirty, and OnValidate forces a rebuild. Resize
 * fills reused vertex, colour and UV arrays, writes them into the mesh and assigns it to the
 * MeshFilter. The mesh is created in Awake, and Resize does nothing before then.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class FreeSprite : MonoBehaviour {
	Mesh m_Mesh;
	MeshFilter m_MeshFilter;
	[SerializeField]
	Vector3 m_Size = new Vector3 (1.0f, 0.0f, 1.0f);
	[SerializeField]
	Vector3 m_Offset = new Vector3 (0.0f, 0.0f, 0.0f);
	[SerializeField]
	bool m_XZ = false;
	[SerializeField]
	bool m_UvDivide = false;
	[SerializeField]
	int m_DivideSize = 16;
	[SerializeField]
	int m_AnimNum = 4;
	[SerializeField]
	Color m_Color = new Color (1, 1, 1, 1);
	/// <summary>
	/// Starts true so the first Update after Awake builds the mesh. Resize clears it.
	/// </summary>
	private bool isDirty = true;

	public Vector3 size {
		get {
			return m_Size;
		} set {
			if (m_Size != value) {
				isDirty = true;
				m_Size = value;
			}
		}
	}

	public Vector3 offset {
		get {
			return m_Offset;
		} set {
			if (m_Offset != value) {
				isDirty = true;
				m_Offset = value;
			}
		}
	}

	public bool xz {
		get {
			return m_XZ;
		} set {
			if (m_XZ != value) {
				isDirty = true;
				m_XZ = value;
			}
		}
	}

	public bool uvDivide {
		get {
			return m_UvDivide;
		} set {
			if (m_UvDivide != value) {
				isDirty = true;
				m_UvDivide = value;
			}
		}
	}

	public int divideSize {
		get {
			return m_DivideSize;
		} set {
			if (m_DivideSize != value) {
				isDirty = true;
				m_DivideSize = value;
			}
		}
	}

	public int animNum {
		get {
			return m_AnimNum;
		} set {
			if (m_AnimNum != value) {
				isDirty = true;
				m_AnimNum = value;
			}
		}
	}

	public Color color {
		get {
			return m_Color;
		} set {
			if (m_Color != value) {
				isDirty = true;
				m_Color = value;
			}
		}
	}

  public Material sharedMaterial {
    get {
      return GetComponent<Renderer>().sharedMaterial;
    }

    set {
      if (GetComponent<Renderer>().sharedMaterial != value) {
        isDirty = true;
        GetComponent<Renderer>().sharedMaterial = value;
      }
    }
  }

	public Texture sharedTexture {
		get {
			return GetComponent<Renderer>().sharedMaterial.mainTexture;
		} set {
			if (GetComponent<Renderer>().sharedMaterial.mainTexture != value) {
				isDirty = true;
				GetComponent<Renderer>().sharedMaterial.mainTexture = value;
			}
		}
	}

	public Texture mainTexture {
		get {
			return GetComponent<Renderer>().material.mainTexture;
		} set {
			if (GetComponent<Renderer>().material.mainTexture != value) {
				isDirty = true;
				GetComponent<Renderer>().material.mainTexture = value;
			}
		}
	}

  /// <summary>
  /// Two triangles over the corners set in CalculateVertexs: 0 is top-right, 1 is bottom-left, 2 is
  /// top-left and 3 is bottom-right.
  /// </summary>
  int[] m_Triangles = new int[6] {
    0, 1, 2,
    0, 3, 1,
  };

  Color32[] m_Colors = new Color32[4] {
    new Color32(255, 255, 255, 255),
    new Color32(255, 255, 255, 255),
    new Color32(255, 255, 255, 255),
    new Color32(255, 255, 255, 255),
  };

  /// <summary>
  /// ChangeAnim overwrites this array in place. m_UvsDefault keeps the whole-texture mapping for
  /// when uvDivide is off.
  /// </summary>
  Vector2[] m_Uvs = new Vector2[4] {
    new Vector2(1.0f, 1.0f),
    new Vector2(0.0f, 0.0f),
    new Vector2(0.0f, 1.0f),
    new Vector2(1.0f, 0.0f),
  };

  Vector2[] m_UvsDefault= new Vector2[4] {
    new Vector2(1.0f, 1.0f),
    new Vector2(0.0f, 0.0f),
    new Vector2(0.0f, 1.0f),
    new Vector2(1.0f, 0.0f),
  };

  Vector3[] m_Vertexs = new Vector3[4] {
    new Vector3(0.5f, 0.5f, 0.0f),
    new Vector3(-0.5f, -0.5f, 0.0f),
    new Vector3(-0.5f, 0.5f, 0.0f),
    new Vector3(0.5f, -0.5f, 0.0f),
  };

  // Use this for initialization
  void Awake() {
    isDirty = true;

    m_Mesh = new Mesh();
    m_MeshFilter = GetComponent<MeshFilter>();
  }

  // Update is called once per frame
  void Update() {
    if (isDirty) {
      Resize(size);
    }
  }

  /// <summary>
  /// Runs when inspector values change. If Awake has not run yet, m_Mesh is null and Resize returns
  /// without building.
  /// </summary>
  void OnValidate() {
    isDirty = true;
    Resize(size);
  }

  public void Resize(Vector3 _size) {
    if (this.m_Mesh == null) {
      return;
    }

    // Going through the setter can set isDirty again, but the flag is cleared once the rebuild
    // finishes.
    size = _size;

    CalculateVertexs();
    CalculateColors();

    m_Mesh.Clear();

    m_Mesh.vertices = m_Vertexs;
    m_Mesh.triangles = m_Triangles;

    // If ChangeAnim returns early because the renderer, material or texture is missing, m_Uvs
    // keeps its previous values.
    if (uvDivide) {
      ChangeAnim();
      m_Mesh.uv = m_Uvs;
    } else {
      m_Mesh.uv = m_UvsDefault;
    }

    m_Mesh.colors32 = m_Colors;
    m_Mesh.RecalculateNormals();
    m_Mesh.RecalculateBounds();

    m_MeshFilter.sharedMesh = m_Mesh;

    m_MeshFilter.sharedMesh.name = "Square";

    isDirty = false;
  }

  public void ChangeAnim() {
    var renderer = GetComponent<Renderer>();

    if (renderer == null) {
      return;
    }

    var material = renderer.sharedMaterial;

    if (material == null) {
      return;
    }

    // 1. DivideSizeを割り出す
    var texture = material.mainTexture;

    if (texture == null) {
      return;
    }

    // The square root gives cells per row. For example, divideSize 16 gives 4 cells per row, each
    // 0.25 wide. animNum 6 then gives column 6%4=2 and row 6/4=1, so u runs from 0.5 to 0.75 and v
    // from 0.25 to 0.5.
    var xdivide = Mathf.Sqrt(divideSize);
    var rate = 1.0f / xdivide;

    var xrate = rate * (animNum % (int)xdivide);
    var yrate = rate * (animNum / (int)xdivide);

    var xrate_bit = xrate + rate;
    var yrate_bit = yrate + rate;

    m_Uvs[0].x = xrate_bit;
    m_Uvs[0].y = yrate_bit;

    m_Uvs[1].x = xrate;
    m_Uvs[1].y = yrate;

    m_Uvs[2].x = xrate;
    m_Uvs[2].y = yrate_bit;

    m_Uvs[3].x = xrate_bit;
    m_Uvs[3].y = yrate;
  }

  public void CalculateVertexs() {
    // X-Z plane
    if (xz) {
      // In the X-Z plane, every corner gets y=0 and uses half of size.x and size.z with the signs
      // flipped per corner.
      m_Vertexs[0] = this.size / 2;
      m_Vertexs[0].y = 0;
      m_Vertexs[1] = -this.size / 2;
      m_Vertexs[1].y = 0;
      m_Vertexs[2] = this.size / 2;
      m_Vertexs[2].x = -m_Vertexs[2].x;
      m_Vertexs[2].y = 0;
      m_Vertexs[3] = this.size / 2;
      m_Vertexs[3].z = -m_Vertexs[3].z;
      m_Vertexs[3].y = 0;

    // X-Y plane
    } else {
      // In the X-Y plane, each corner's z is the full size.z, not half of it. With the default
      // size (1,0,1), all four vertices sit at z=1.
      m_Vertexs[0] = this.size / 2;
      m_Vertexs[0].z = this.size.z;
      m_Vertexs[1] = -this.size / 2;
      m_Vertexs[1].z = this.size.z;
      m_Vertexs[2] = this.size / 2;
      m_Vertexs[2].x = -m_Vertexs[2].x;
      m_Vertexs[2].z = this.size.z;
      m_Vertexs[3] = this.size / 2;
      m_Vertexs[3].y = -m_Vertexs[3].y;
      m_Vertexs[3].z = this.size.z;
    }

    // The offset moves the whole quad after the corners are placed.
    m_Vertexs[0] += offset;
    m_Vertexs[1] += offset;
    m_Vertexs[2] += offset;
    m_Vertexs[3] += offset;
  }

  /// <summary>
  /// Updates only the vertex colours of the existing mesh, without a full rebuild, and leaves
  /// isDirty as it is.
  /// </summary>
  public void Color(Color color) {
    m_Color = color;

    CalculateColors();

    m_Mesh.colors32 = m_Colors;
  }

  public void CalculateColors() {
    // Each channel is scaled to 0–255, and the byte cast truncates. For example, 0.5 becomes 127.
    var color32 = new Color32(
      (byte)(color.r * 255), (byte)(color.g * 255),
      (byte)(color.b * 255), (byte)(color.a * 255)
    );

    for (var i  = 0; i < this.m_Colors.Length; ++i) {
      this.m_Colors[i] = color32;
    }
  }

  public void OnDestroy() {
    if (m_Mesh == null) {
      return;
    }

    // Destroy is not allowed outside play mode, so edit-mode teardown uses DestroyImmediate.
    if (Application.isPlaying) {
      GameObject.Destroy(m_Mesh);
    } else {
      GameObject.DestroyImmediate(m_Mesh);
    }
    m_Mesh = null;
  }
}
