/*
 * Builds a ring-shaped strip mesh on this object's MeshFilter and reshapes it every frame. The
 * mesh has an inner and an outer circle of ONE_SIDE_CIRCLE_VERTEX_NUM vertices each, joined by
 * triangles. Start builds it once with zeroed positions. Each Update then rewrites vertex
 * positions and colours from the public radius, depth and colour properties, so another component
 * animates the ring just by setting those properties. Awake has to run first, because the mesh's
 * starting colours read vertexColor.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class CustomRingTrailRenderer : MonoBehaviour {

	[SerializeField] private Material material;

	private Mesh mesh;

	//円の構成頂点数(左右で必要な数)
	private const int ONE_SIDE_CIRCLE_VERTEX_NUM = 13;
	
	// Use this for initialization
	void Awake()
	{
		// With everything zero, the ring collapses to the origin until a driver sets these
		// properties.
		insideRadius = 0f;
		outsideRadius = 0f;
		insidePosZ = 0f;
		outsidePosZ = 0f;
		vertexColor = Color.white;
	}

	void Start()
	{
		//メッシュデータ作る
		mesh = CreateMeshData(ONE_SIDE_CIRCLE_VERTEX_NUM, material);

		//メッシュが出来たか？
		if(mesh)
		{
			UpdateMeshVertex(ref mesh);
		}
	}

	// Update is called once per frame
	void Update()
	{
		UpdateMeshVertex(ref mesh);
		UpdateMeshColor(ref mesh);
	}

	/// <summary>
	/// Vertices are interleaved: even indices lie on the inner circle at insidePosZ and odd ones on
	/// the outer circle at outsidePosZ, each pair at the same angle. Pairs 0 to 11 get 0, 30, ...,
	/// 330 degrees. Once i reaches 24 the angle resets, so pair 12 lands on 0 degrees again and
	/// closes the ring with its own UV.
	/// </summary>
	private void UpdateMeshVertex(ref Mesh _mesh)
	{
		float startRot = 0.0f;
		Vector3[] verties = _mesh.vertices;

		for(int i = 0; i != ONE_SIDE_CIRCLE_VERTEX_NUM * 2;)
		{
			verties[i].x = Mathf.Cos(startRot * Mathf.Deg2Rad) * insideRadius;
			verties[i].y = Mathf.Sin(startRot * Mathf.Deg2Rad) * insideRadius;
			verties[i].z = insidePosZ;
			i++;
			verties[i].x = Mathf.Cos(startRot * Mathf.Deg2Rad) * outsideRadius;
			verties[i].y = Mathf.Sin(startRot * Mathf.Deg2Rad) * outsideRadius;
			verties[i].z = outsidePosZ;
			i++;

			if(i == (ONE_SIDE_CIRCLE_VERTEX_NUM - 1) * 2)
			{//円終了
				startRot = 0;
			}else
			{
				startRot += 30.0f;
			}
		}

		_mesh.vertices = verties;
	}

	private void UpdateMeshColor(ref Mesh _mesh)
	{
		Color[] colors = _mesh.colors;
		
		for(int i = 0; i < ONE_SIDE_CIRCLE_VERTEX_NUM * 2; i++)
		{
			// The ref local replaces each array element in place before the array is assigned back
			// to the mesh.
			ref Color color = ref colors[i];
			color = vertexColor;
		}

		_mesh.colors = colors;
	}

	//メッシュ作る
	private Mesh CreateMeshData(int _oneSideCircleVertexNum, Material _material)
	{
		Mesh mesh = new Mesh();
		
		ArrayList alVertecies = new ArrayList();

		
		//頂点データ
		for(int i = 0; i < _oneSideCircleVertexNum; ++i)
		{
			alVertecies.Add( Vector3.zero );
			alVertecies.Add( Vector3.zero );
		}
		
		//頂点データ入れる
		mesh.vertices = (Vector3[])alVertecies.ToArray( typeof(Vector3) );
		

		//面データ
		ArrayList alTriangles = new ArrayList();

		//１辺の頂点数が3つ以下なら三角形作れない終了
		if(_oneSideCircleVertexNum <= 3)
		{
			Debug.Log("CustomRingTrailRenderer Error");
			return null;
		}

		int planeNum = 0;
		// This builds a triangle strip over the interleaved pairs, so 26 vertices give 24
		// triangles. Odd triangles swap their last two indices so that all triangles keep one
		// winding; the last one, i = 23, uses vertices 23, 25 and 24.
		planeNum = _oneSideCircleVertexNum * 2 - 2;

		for(int i = 0; i < planeNum; ++i)
		{
			if(i % 2 == 0)
			{
				alTriangles.Add(i);
				alTriangles.Add(i + 1);
				alTriangles.Add(i + 2);
			}else
			{
				alTriangles.Add(i);
				alTriangles.Add(i + 2);
				alTriangles.Add(i + 1);
			}
		}

		//面データ入れる
		mesh.triangles = (int[])alTriangles.ToArray( typeof(int) );


		//法線情報
		//省略中

		//色情報
		ArrayList alColors = new ArrayList();

		
		//色情報入れる
		for(int i = 0; i < _oneSideCircleVertexNum; ++i)
		{
			alColors.Add(vertexColor);
			alColors.Add(vertexColor);
		}
		
		mesh.colors = (Color[])alColors.ToArray( typeof(Color) );


		//uv設定

		ArrayList alUVs = new ArrayList();

		//愚直に作る
		for(int i = 0; i < _oneSideCircleVertexNum; ++i)
		{
			// U runs from 0 to 1 around the ring, with pair 12 getting 1. V is 0 on the inner
			// circle and 1 on the outer.
			alUVs.Add(new Vector2(i / (_oneSideCircleVertexNum - 1f), 0f));
			alUVs.Add(new Vector2(i / (_oneSideCircleVertexNum - 1f), 1f));
		}
		mesh.uv = (Vector2[])alUVs.ToArray( typeof(Vector2) );



		//メッシュ設定
		MeshFilter filter = GetComponent<MeshFilter>();	
		filter.sharedMesh = mesh;

		//マテリアル設定
		MeshRenderer renderer = GetComponent<MeshRenderer>();	
		renderer.material = _material;
		
		
		//法線の再計算
		mesh.RecalculateNormals();
		
		//境界ボリュームの再計算
		mesh.RecalculateBounds();

		return mesh;
	}

	public float insideRadius { get; set; }
	public float outsideRadius { get; set; }
	public float insidePosZ { get; set; }
	public float outsidePosZ { get; set; }
	public Color vertexColor { get; set; }
}
