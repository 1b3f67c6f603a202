/*
 * Builds a flat mesh on Awake of xSize by ySize unit quads in the XY plane, with UVs spanning 0 to
 * 1. Once generated, its vertices are drawn as green gizmo spheres.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Grid : MonoBehaviour {

    public int xSize, ySize;
    private Vector3[] vertices;
    private Mesh mesh;
    


    private void Awake() {
        Generate();
    }


    private void OnDrawGizmos()
    {
        if (vertices == null)
        {
            return;
        }
        Gizmos.color = Color.green;
        for (int i = 0; i < vertices.Length; i++)
        {
            Gizmos.DrawSphere(vertices[i], 0.1f);
        }
    }

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
	    
	}



    private void Generate()
    {
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Procedural Grid";

        // Vertices run row by row, xSize + 1 per row. Example: xSize 2 and ySize 1 give 6
        // vertices.
        vertices = new Vector3[(xSize + 1) * (ySize + 1)];
        Vector2[] uv = new Vector2[vertices.Length];
        Vector4[] tangents = new Vector4[vertices.Length];
        Vector4 tangent = new Vector4(1f, 0f, 0f, -1f);
        for (int i = 0, y = 0; y <= ySize; y++)
		{
            for(int x=0; x<=xSize; x++, i++)
			{
                vertices[i] = new Vector3(x, y);
                uv[i] = new Vector2((float)x / xSize, (float)y / ySize);
                tangents[i] = tangent;
            }
        }
        int[] triangles = new int[ySize * xSize * 6];
        // Each quad adds two triangles. vi skips one extra vertex at each row end, because a row
        // has one more vertex than quads. Example with xSize 2: the first quad uses vertices 0, 3,
        // 1 and 3, 4, 1.
        for (int ti = 0, vi = 0, y = 0; y < ySize; y++, vi++)
        {
            for (int x = 0; x < xSize; x++, ti += 6, vi++)
            {
                triangles[ti] = vi;
                triangles[ti + 1] = triangles[ti + 3] = xSize + vi + 1;
                triangles[ti + 2] = triangles[ti + 5] = vi + 1;
                triangles[ti + 4] = xSize + vi + 2;
            }
        }


        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.tangents = tangents;

        // Normals are recalculated once vertices and triangles are set.
        mesh.RecalculateNormals();
        mesh.uv = uv;
    }
}
