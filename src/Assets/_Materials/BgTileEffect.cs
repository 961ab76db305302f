/*
 * Builds one mesh of pointCount flat square tiles on the XZ plane and keeps recolouring it so that
 * tiles fade in and out at random spots on a grid. Awake creates the mesh and calls Remake, which
 * sizes the vertex, index and colour arrays and places every tile through Appr. Each frame Update
 * moves each tile's colour from m_StartColor towards m_EndColor over that tile's own 1–4 second
 * span. When a tile's span ends, Appr moves it to a new random cell and restarts it. Tile i always
 * owns vertices 4i..4i+3, indices 6i..6i+5 and m_Datas[i].
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using System;

/// <summary>
/// メイン背景にマップ上のタイル状の板が表示されるため リアルさを保つために色を変化させ板の様子を変化させる
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BgTileEffect : MonoBehaviour
{

#region TypeDef
    
    /// <summary>
    /// 板一枚分のデータ
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Seconds elapsed in the tile's current fade. Update adds the frame time, and Appr resets
        /// it to zero.
        /// </summary>
        public float time;
        /// <summary>
        /// Length of the tile's current fade, picked by Appr between 1 and 4 seconds. Once time
        /// reaches it, the tile is moved and restarted.
        /// </summary>
        public float timeMax;
    }

#endregion

#region	パブリックメンバ変数
    /// <summary>
    /// 横に敷き詰める板の数
    /// </summary>
    public int             m_MaxX              = 40;
    /// <summary>
    /// 縦に敷き詰める板の数
    /// </summary>
    public int             m_MaxY              = 60;
    /// <summary>
    /// 出現色
    /// </summary>
    public Color32          m_StartColor        = new Color32(255, 255, 255, 255);
    /// <summary>
    /// 消失色
    /// </summary>
    public Color32          m_EndColor          = new Color32(255, 255, 255, 255);
    /// <summary>
    /// 動作させる板枚数
    /// </summary>
    public int             pointCount = 256;

#endregion

#region	プライベートメンバ変数
    private Mesh            m_Mesh;
    private MeshFilter      m_MeshFilter;
    private int[]           m_Triangles;
    private Vector3[]       m_Vertexs;
    private Color32[]       m_Colors;

    /// <summary>
    /// 基準板データ
    /// </summary>
    private Vector3[] T_VERTEXS = new Vector3[]
    {
        new Vector3(0.5f, 0.0f, 0.5f),
        new Vector3(-0.5f, 0.0f, -0.5f),
        new Vector3(-0.5f, 0.0f, 0.5f),
        new Vector3(0.5f, 0.0f, -0.5f)
    };

    /// <summary>
    /// Holds one entry per tile, in the same order as the tiles in the mesh. Remake clears it and
    /// refills it, so its count matches pointCount only as of the last Remake.
    /// </summary>
    public List<Data> m_Datas = new List<Data>();

#endregion
    
#region 初期化
    /// <summary>
    /// パーティクル初期化
    /// </summary>
    private void Awake()
    {
        m_Mesh = new Mesh();

        m_MeshFilter = this.GetComponent<MeshFilter>();

        Remake();
    }

    /// <summary>
    /// コンポーネント類をクリアした上で初期化を行います。
    /// </summary>
    private void Remake()
    {
        // All three arrays are sized from pointCount at this moment. Update loops over the current
        // pointCount, so the field must not change after this without calling Remake again.
        m_Triangles = new int[pointCount * 6];
        m_Colors = new Color32[pointCount * 4];
        m_Vertexs = new Vector3[pointCount * 4];

        m_Datas.Clear();

        for (int cnt = 0; cnt < pointCount; cnt++)
        {
            // Each tile is drawn as two triangles, (0,1,2) and (0,3,1), over its own four
            // vertices. Because T_VERTEXS puts corners 0 and 1 diagonally opposite, both triangles
            // share that diagonal. For example, tile 1 uses indices 4,5,6 and 4,7,5.
            m_Triangles[cnt * 6 + 0] = 0 + (cnt * 4);
            m_Triangles[cnt * 6 + 1] = 1 + (cnt * 4);
            m_Triangles[cnt * 6 + 2] = 2 + (cnt * 4);

            m_Triangles[cnt * 6 + 3] = 0 + (cnt * 4);
            m_Triangles[cnt * 6 + 4] = 3 + (cnt * 4);
            m_Triangles[cnt * 6 + 5] = 1 + (cnt * 4);

            m_Datas.Add(new Data());
            // Appr sets time to zero, but the next line overwrites it with 1–4 seconds. Tiles
            // therefore start part-way through their fade or already past it. A tile whose start
            // time is at or above its timeMax is moved again on the first Update.
            Appr(cnt);
            //点滅間隔がバラバラになるように
            m_Datas[cnt].time = UnityEngine.Random.Range(1f, 4f);
        }

        // Mesh
        m_Mesh.Clear();

        // The vertices are assigned before the triangles because the triangle indices must refer
        // to vertices that already exist in the mesh.
        m_Mesh.vertices = m_Vertexs;
        m_Mesh.triangles = m_Triangles;
        m_Mesh.colors32 = m_Colors;

        // 法線を再計算する
        m_Mesh.RecalculateNormals();

        // 境界を再計算する
        m_Mesh.RecalculateBounds();
        m_MeshFilter.sharedMesh = m_Mesh;

        // Mesh 名を設定する
        m_MeshFilter.sharedMesh.name = ("MapSymbol");
    }
#endregion
    
#region 毎フレーム更新処理

    public void Update()
    {
        float dTime = Time.deltaTime;
        
        // すべての板に対して
        for (int i = 0; i < pointCount; i++)
        {
            // 終了したなら消滅させて別な板に切り替える
            if (m_Datas[i].time >= m_Datas[i].timeMax)
            {
                // Appr resets time to 0 and picks a new timeMax and a new cell. The time increment
                // and colour step below then run on the fresh values.
                Appr(i);
            }

            m_Datas[i].time += dTime;
            
            // 出現時間に占める割合
            float ratio = m_Datas[i].time / m_Datas[i].timeMax;
            // Clamps the ratio so the colour never goes past m_EndColor. For example, time 1.5
            // with timeMax 3 gives ratio 0.5, a colour halfway between the two.
            if (ratio > 1f) { ratio = 1f; }

            // 色補完
            Color c = Color.Lerp(m_StartColor, m_EndColor, ratio);

            // 板を構成する4頂点に色を反映させる
            m_Colors[i * 4 + 0] = (Color32)c;
            m_Colors[i * 4 + 1] = (Color32)c;
            m_Colors[i * 4 + 2] = (Color32)c;
            m_Colors[i * 4 + 3] = (Color32)c;
        }
        
        // 色配列をメッシュにセットし直す
        m_Mesh.Clear();

        // The mesh is cleared and all arrays are reassigned every frame. This pushes both the
        // colours changed above and any vertices that Appr moved this frame.
        m_Mesh.vertices = m_Vertexs;
        m_Mesh.triangles = m_Triangles;
        m_Mesh.colors32 = m_Colors;
    }
#endregion
    
#region 指定したデータの配置場所をランダムに設定
    public void Appr(int cnt)
    {
        m_Datas[cnt].time = 0f;

        //点滅間隔がバラバラになるように
        m_Datas[cnt].timeMax = UnityEngine.Random.Range(1f, 4f);

        // 色配列の初期化
        m_Colors[cnt * 4 + 0] = m_StartColor;
        m_Colors[cnt * 4 + 1] = m_StartColor;
        m_Colors[cnt * 4 + 2] = m_StartColor;
        m_Colors[cnt * 4 + 3] = m_StartColor;

        Vector3 pos = Vector3.zero;
        // Random.Range with int arguments excludes its upper bound. With m_MaxX = 40 this gives
        // 0..39, minus 20, so x falls in -20..19, one unit per cell.
        pos.x = (UnityEngine.Random.Range(0, m_MaxX) - (m_MaxX / 2));
        pos.z = (UnityEngine.Random.Range(0, m_MaxY) - (m_MaxY / 2));

        // 板を構成する4頂点の初期化
        m_Vertexs[cnt * 4 + 0] = T_VERTEXS[0] + pos;
        m_Vertexs[cnt * 4 + 1] = T_VERTEXS[1] + pos;
        m_Vertexs[cnt * 4 + 2] = T_VERTEXS[2] + pos;
        m_Vertexs[cnt * 4 + 3] = T_VERTEXS[3] + pos;
    }
#endregion
    
#region 自身のメッシュを解放
    public void OnDestroy()
    {
        if (m_Mesh == null) {
            return;
        }
        
        // Only the mesh created in Awake is destroyed. The field is then set to null so a later
        // call returns early.
        UnityEngine.Object.Destroy(m_Mesh);
        m_Mesh = null;
    }
#endregion
}
