/*
 * Builds a curved, thick wall segment when the component starts: a ring sector around the Y axis
 * between radii outterRadius and innerRadius and between heights ±Height/2. Start fetches the
 * MeshFilter and calls CreateMesh. CreateMesh places four corners at each angle step, joins
 * neighbouring steps with four quad faces, caps both ends and writes the arrays into a new Mesh.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
public class Circle : MonoBehaviour
{
    private MeshFilter meshFilter;

    /// <summary>
    /// Start passes these to CreateMesh, but the vertex positions come from innerRadius,
    /// outterRadius, Height and the arc fields below.
    /// </summary>
    public float Radius = 6;
    public float innerRadius = 3f;
    public float angleDegree = 360;
    public int Segments = 60;

    /// <summary>
    /// Sets the number of angle slices and sizes both arrays: 8 gives (8+1)*4 = 36 vertices and
    /// (8*8+4)*3 = 204 triangle indices.
    /// </summary>
    private int pieces = 8;
    private int Arc = 30;
    private int StartArc = 10;

    private int outterRadius = 1;
    /// <summary>
    /// Integer halving truncates, so a Height of 5 puts tops at y = 2 and bottoms at y = -2.
    /// </summary>
    private int Height = 5;

    // Use this for initialization
    void Start()
    {
        meshFilter = GetComponent<MeshFilter>();

        //apply Mesh
        CreateMesh(Radius, innerRadius, angleDegree, Segments);
    }

    private void CreateMesh(float radius, float innerradius, float angledegree, int segments)
    {
        meshFilter.mesh = new Mesh();

        Mesh mesh = meshFilter.mesh;

        // The mesh getters return copies, so the local arrays are edited and must be assigned back
        // before the mesh sees them.
        mesh.vertices = new Vector3[(pieces+1) * 4];
        Vector3[] vertices = mesh.vertices;

        mesh.triangles = new int[(pieces * 8+4) * 3]; 
        int[] triangles = mesh.triangles;

        //vertices
        float _angle = 0;
        // The bound is inclusive because pieces slices need pieces+1 angle steps. Each step adds
        // outterRadius bottom, outterRadius top, innerRadius top and innerRadius bottom, in that
        // order.
        for (int eachPiece = 0; eachPiece <= pieces; eachPiece++)
        {
            // The pieces divide Arc evenly from StartArc: 3.75 degrees each with the defaults.
            _angle = (float)eachPiece * Arc / pieces + StartArc;   // 当前角度
                                                                     //第一圈
            vertices[eachPiece * 4].x = outterRadius * Mathf.Sin(_angle * Mathf.PI / 180);
            // Sin gives x and Cos gives z, so angles run from +z toward +x. At the first step, 10°
            // and radius 1, x ≈ 0.174 and z ≈ 0.985.
            vertices[eachPiece * 4].z = outterRadius * Mathf.Cos(_angle * Mathf.PI / 180);
            vertices[eachPiece * 4].y = -Height / 2;

            vertices[eachPiece * 4 + 1].x = outterRadius * Mathf.Sin(_angle * Mathf.PI / 180);
            vertices[eachPiece * 4 + 1].z = outterRadius * Mathf.Cos(_angle * Mathf.PI / 180);
            vertices[eachPiece * 4 + 1].y = Height / 2;

            vertices[eachPiece * 4 + 2].x = innerRadius * Mathf.Sin(_angle * Mathf.PI / 180);
            vertices[eachPiece * 4 + 2].z = innerRadius * Mathf.Cos(_angle * Mathf.PI / 180);
            vertices[eachPiece * 4 + 2].y = Height / 2;

            vertices[eachPiece * 4 + 3].x = innerRadius * Mathf.Sin(_angle * Mathf.PI / 180);
            vertices[eachPiece * 4 + 3].z = innerRadius * Mathf.Cos(_angle * Mathf.PI / 180);
            vertices[eachPiece * 4 + 3].y = -Height / 2;
        }
        mesh.vertices = vertices;

        //triangles
        for (int eachPiece = 0; eachPiece < pieces; eachPiece++)
        {
            //内面
            triangles[eachPiece * (4 * 6)] = eachPiece * 4;
            // Each slice owns 24 indices: four faces of two triangles, joining the four corners at
            // step eachPiece to the same corners at step eachPiece+1. Slice 1 fills indices 24 to
            // 47 from vertices 4 to 11.
            triangles[eachPiece * (4 * 6) + 1] = (eachPiece + 1) * 4;
            triangles[eachPiece * (4 * 6) + 2] = (eachPiece + 1) * 4 + 1;

            triangles[eachPiece * (4 * 6) + 3] = eachPiece * 4;
            triangles[eachPiece * (4 * 6) + 4] = (eachPiece + 1) * 4 + 1;
            triangles[eachPiece * (4 * 6) + 5] = eachPiece * 4 + 1;

            //上
            triangles[eachPiece * (4 * 6) + 6] = eachPiece * 4 + 1;
            triangles[eachPiece * (4 * 6) + 7] = (eachPiece + 1) * 4 + 1;
            triangles[eachPiece * (4 * 6) + 8] = (eachPiece + 1) * 4 + 2;

            triangles[eachPiece * (4 * 6) + 9] = eachPiece * 4 + 1;
            triangles[eachPiece * (4 * 6) + 10] = (eachPiece + 1) * 4 + 2;
            triangles[eachPiece * (4 * 6) + 11] = eachPiece * 4 + 2;

            //外
            triangles[eachPiece * (4 * 6) + 12] = eachPiece * 4 + 2;
            triangles[eachPiece * (4 * 6) + 13] = (eachPiece + 1) * 4 + 2;
            triangles[eachPiece * (4 * 6) + 14] = (eachPiece + 1) * 4 + 3;

            triangles[eachPiece * (4 * 6) + 15] = eachPiece * 4 + 2;
            triangles[eachPiece * (4 * 6) + 16] = (eachPiece + 1) * 4 + 3;
            triangles[eachPiece * (4 * 6) + 17] = eachPiece * 4 + 3;

            //下
            triangles[eachPiece * (4 * 6) + 18] = eachPiece * 4 + 3;
            triangles[eachPiece * (4 * 6) + 19] = (eachPiece + 1) * 4 + 3;
            triangles[eachPiece * (4 * 6) + 20] = (eachPiece + 1) * 4;

            triangles[eachPiece * (4 * 6) + 21] = eachPiece * 4 + 3;
            triangles[eachPiece * (4 * 6) + 22] = (eachPiece + 1) * 4;
            triangles[eachPiece * (4 * 6) + 23] = eachPiece * 4;
        }

        // The last 12 indices close the ends. Vertices 0 to 3 form the first cap, and 4*pieces to
        // 4*pieces+3 (32 to 35 by default) form the last, wound in reverse corner order.
        triangles[pieces * 24] = 0;
        triangles[pieces * 24 + 1] = 1;
        triangles[pieces * 24 + 2] = 3;

        triangles[pieces * 24 + 3] = 1;
        triangles[pieces * 24 + 4] = 2;
        triangles[pieces * 24 + 5] = 3;

        triangles[pieces * 24 + 6] = 4 * pieces;
        triangles[pieces * 24 + 7] = 4 * pieces + 2;
        triangles[pieces * 24 + 8] = 4 * pieces + 1;

        triangles[pieces * 24 + 9] = 4 * pieces;
        triangles[pieces * 24 + 10] = 4 * pieces + 3;
        triangles[pieces * 24 + 11] = 4 * pieces + 2;

        // 192 slice indices plus 12 cap indices fill all 204 entries.
        mesh.triangles = triangles;
    }
}
