/*
 * Builds a rounded box mesh on Awake from a grid of xSize by ySize by zSize cells. Vertices go in
 * a fixed order: side rings from bottom to top, then the top's inner grid, then the bottom's. The
 * triangle builders derive neighbour indices from that order.
 */
using UnityEngine;

public class RCube : MonoBehaviour
{
    public int xSize;
    public int ySize;
    public int zSize;
    public float roundness;

    private Vector3[] vertices;
    private Vector3[] normals;
    private Mesh mesh;

    private void Awake() {
        Generate();
    }
    
    private void OnDrawGizmos() {
        if(vertices == null) {
            return;
        }

        for(var i=0; i<vertices.Length; i++) {
        }
    }

    private void Generate() {
        GetComponent<MeshFilter>().mesh = mesh = new Mesh();
        mesh.name = "Procedural Cube";

        CreateVertics();
        CreateTriangles();    
    }

    private void CreateVertics() {
        int corner = 8;
        int edger = (xSize + ySize + zSize - 3) * 4;
        int face = ((xSize - 1) * (ySize - 1) + (xSize - 1) * (zSize - 1) + (ySize - 1) * (zSize - 1)) * 2;
        // Rings plus both inner grids; a 2 by 2 by 2 box gets 8 corner, 12 edge and 6 face
        // vertices, 26 in all.
        vertices = new Vector3[corner + edger + face];
        normals = new Vector3[vertices.Length];

        int id = 0, y = 0;
        //底部
        for(var x=0; x <= xSize; x++) {
            // Each ring runs along z = 0, up x = xSize, back along z = zSize, then down x = 0,
            // giving ring = 2 * (xSize + zSize) vertices.
            SetVertex2(id++, x, y, 0);
        }
        for(var z=1; z <= zSize; z++) {
            SetVertex2(id++, xSize, y, z);
        }
        for(var x=xSize-1; x>=0; x--) {
            SetVertex2(id++, x, y, zSize);
         }
        for(var z=zSize-1; z>0; z--) {
            SetVertex2(id++, 0, y, z);
        }
        y = 1;
        //体部
        for(y=1; y<=ySize; y++) {
            for(var x = 0; x <= xSize; x++) {
                SetVertex(id++, x, y, 0);
            }
            for(var z=1; z <= zSize; z++) {
                SetVertex(id++, xSize, y, z);
            }
            for(var x=xSize-1; x>=0; x--) {
                SetVertex(id++, x, y, zSize);
            }
            for(var z=zSize-1; z>0; z--) {
                SetVertex(id++, 0, y, z);
            }
        }
        //上部
        for(var z = 1; z < zSize; z++) {
            for(var x=1; x < xSize; x++) {
                // The top inner grid starts at index ring * (ySize + 1).
                SetVertex(id++, x, ySize, z);
            }
        }
        //底面: the inner grid of the bottom, after the top's
        for(var z = 1; z < zSize; z++) {
            for(var x=1; x < xSize; x++) {
                SetVertex(id++, x, 0, z);
            }
        }
        //设置顶点并计算法线
        mesh.vertices =  vertices;
        // Mesh normals come from RecalculateNormals; the normals array only serves to place
        // vertices.
        mesh.RecalculateNormals();
    }

    private void SetVertex2(int i, float x, float y, float z) {
        // The normal points from the nearest point of the cube shrunk by roundness, and the vertex
        // sits roundness away from that point, which rounds the edges and corners.
        vertices[i] = new Vector3(x, y, z);
        Vector3 inner = new Vector3(Mathf.Clamp(x, roundness, xSize - roundness), Mathf.Clamp(y, roundness, ySize - roundness), Mathf.Clamp(z, roundness, zSize - roundness));
        normals[i] = (vertices[i] - inner).normalized;
        vertices[i] = inner + normals[i] * roundness;
    }

    /// <summary>
    /// Same placement as SetVertex2. With roundness 0.5, corner (0, 0, 0) clamps to (0.5, 0.5, 0.5)
    /// and lands near (0.21, 0.21, 0.21); with roundness 0 the offset is zero and the vertex stays
    /// put.
    /// </summary>
    private void SetVertex(int i, int x, int y, int z) {
        vertices[i] = new Vector3(x, y, z);
        Vector3 inner = new Vector3(Mathf.Clamp(x, roundness, xSize - roundness), Mathf.Clamp(y, roundness, ySize - roundness), Mathf.Clamp(z, roundness, zSize - roundness));
        normals[i] = (vertices[i] - inner).normalized;
        vertices[i] = inner + normals[i] * roundness;
    }

    private void CreateTriangles() {
        // A 2 by 1 by 1 box has (2 + 2 + 1) * 2 = 10 quads.
        int quads = (xSize * ySize + xSize * zSize + ySize * zSize) * 2;
        int[] triangles = new int[quads * 6];//两个三角形，6个顶点
        int ring = (xSize + zSize) * 2;
        int t = 0, v = 0;

        for(int y=0; y<ySize; y++, v++) {
            for(int q = 0; q < ring - 1; q++, v++) {
                t = SetQuad(triangles, t, v, v+1, v + ring, v + ring + 1);
            }
            // Closes the ring: its last vertex v meets the first, v - ring + 1, and v + 1 above;
            // the loop's extra v++ then lands on the next ring's start.
            t = SetQuad(triangles, t, v, v - ring + 1, v + ring, v + 1);
        }
        t = CreateTopFace(triangles, t, ring);
        t = CreateBottomFace(triangles, t, ring);
        mesh.triangles = triangles;
    }
    // ring 顶点的最大边数
    private int CreateTopFace(int[] triangles, int t, int ring) {
        // v is the top ring's first vertex; v + ring - 1 is that ring's last vertex, at (0, ySize,
        // 1), and v + ring is the inner grid's first.
        int v = ring * ySize;
        for (int x = 0; x < xSize - 1; x++, v++) {
            t = SetQuad(triangles, t, v, v + 1, v + ring - 1, v + ring);
        }
        t = SetQuad(triangles, t, v, v + 1, v + ring - 1, v + 2);

        // left steps backward through the ring's x = 0 side and right steps forward through its x
        // = xSize side, both toward larger z, while middle crosses the inner grid row by row.
        int left = ring * (ySize + 1) - 1;
        int middle = left + 1;
        int right = v + 2;
        for (int z = 1; z < zSize - 1; z++, left--, middle++, right++) {
            t = SetQuad(triangles, t, left, middle, left - 1, middle + xSize - 1);
            for (int x = 1; x < xSize - 1; x++, middle++) {
                t = SetQuad(triangles, t, middle, middle + 1, middle + xSize - 1, middle + xSize);
            }
            t = SetQuad(triangles, t, middle, right, middle + xSize - 1, right + 1);
        }

        // The last row meets the ring's z = zSize side, which runs in falling x, so top counts
        // down.
        int top = left - 2;
        t = SetQuad(triangles, t, left, middle, left - 1, left - 2);
        for (int x = 1; x < xSize - 1; x++, top--, middle++) {
            t = SetQuad(triangles, t, middle, middle + 1, top, top - 1);
        }
        t = SetQuad(triangles, t, middle, top - 2, top, top - 1);
        return t;
    }

    /// <summary>
    /// One quad per bottom cell, wound the other way from the top's so that it faces down.
    /// </summary>
    private int CreateBottomFace(int[] triangles, int t, int ring) {
        for (int z = 0; z < zSize; z++) {
            for (int x = 0; x < xSize; x++) {
                t = SetQuad(triangles, t, BottomVertex(x, z, ring), BottomVertex(x, z + 1, ring), BottomVertex(x + 1, z, ring), BottomVertex(x + 1, z + 1, ring));
            }
        }
        return t;
    }

    /// <summary>
    /// Index of the bottom vertex at (x, z): on the first ring at the border, else in the bottom's
    /// inner grid.
    /// </summary>
    private int BottomVertex(int x, int z, int ring) {
        // With xSize = zSize = 2, (0, 1) gives ring - 1 = 7 and (2, 2) gives xSize + z = 4.
        if (z == 0) return x;
        if (x == xSize) return xSize + z;
        if (z == zSize) return xSize + zSize + xSize - x;
        if (x == 0) return ring - z;
        // Skips all rings and the top grid: for a 2 by 2 by 2 box, (1, 1) gives 24 + 1 + 0 + 0 =
        // 25, the last vertex.
        return ring * (ySize + 1) + (xSize - 1) * (zSize - 1) + (z - 1) * (xSize - 1) + x - 1;
    }

    /// <summary>
    /// Writes triangles (v00, v01, v10) and (v10, v01, v11), clockwise with v01 above v00 and v10
    /// to its right, and returns the next free index.
    /// </summary>
    private static int SetQuad (int[] triangles, int i, int v00, int v10, int v01, int v11) {
        // 第一个三角形          v01  v11
        //                 v00   v10
		triangles[i] = v00;
		triangles[i + 1] = triangles[i + 4] = v01;
		triangles[i + 2] = triangles[i + 3] = v10;
		triangles[i + 5] = v11;
		return i + 6;
	}
}
