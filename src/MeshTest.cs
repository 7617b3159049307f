/*
 * Builds extruded 3D collider meshes from triangles listed in an XML text asset, and also holds
 * plain data records for nodes and sticks. NodeInfo wraps a node GameObject and tracks which z
 * slots its Node component has taken. MeshTest runs in edit mode: setting loadMeshes makes the
 * next Update call LoadStuff. LoadStuff reads each grounds/polygon element as three scaled,
 * y-flipped points and turns them into a flat triangle with Create2DMesh. It then extrudes each
 * triangle along z with MeshExtrusion, parents the results under a fresh Shapes object, and runs a
 * CombineChildren component on that root.
 */
using UnityEngine;
using System.Xml;

public class NodeInfo
{
    public StickMaterial stickMaterial;
    public int id = -1;
    public int SpriteNo;
    public Vector2 pos;
    public GameObject nodeObj;
    public string type;

    /// <summary>
    /// Looks up the Node component on every call, so nodeObj must be set before any of the z
    /// helpers are used.
    /// </summary>
    public Node GetNodeComp()
    {
        return nodeObj.GetComponent<Node>();
    }

    /// <summary>
    /// Creates the Node's usedZ list on first use, so a node with no recorded z values can keep it
    /// null; duplicates are not filtered out.
    /// </summary>
    public void addUsedZ(int z)
    {
        if (GetNodeComp().usedZ == null)
        {
            GetNodeComp().usedZ = new System.Collections.Generic.List<int>();
        }
        GetNodeComp().usedZ.Add(z);
    }
    /// <summary>
    /// Returns the smallest non-negative integer not in the node's usedZ list, scanning upward from
    /// 0; a null list gives 0. Example: usedZ = {0, 1, 3} gives 2. The value is not reserved here;
    /// call addUsedZ to record it.
    /// </summary>
    public int GetFreeZ()
    {
        int z = -1;
        int i = 0;
        while (z < 0)
        {
            if (GetNodeComp().usedZ == null || !GetNodeComp().usedZ.Contains(i))
            {
                z = i;
            }
            else
            {
                i++;
            }
        }
        return z;
    }
}

public class StickInfo
{
  public GameObject stickObj;
    public StickMaterial stickMaterial;
    public int fromId = -1;
    public int toId = -1;
    public int spriteNo;
}

[ExecuteInEditMode]
public class MeshTest : MonoBehaviour
{
    public TextAsset xml;
    public bool loadMeshes;
    XmlDocument doc;
    public Material mat;
    public GameObject shapes;
    /// <summary>
    /// Divisor applied to raw XML coordinates in ReadVector2.
    /// </summary>
    public float scale = 15;
    /// <summary>
    /// Front and back of each extruded shape are offset by minus and plus this amount on z.
    /// </summary>
    public float extrustionAmount = 2;
    public bool invertF;


    /// <summary>
    /// Parses the named x and y child elements as floats, divides both by scale and negates y,
    /// turning y-down input into Unity's y-up space. Example: x=30, y=45 with scale 15 gives (2,
    /// -3). A missing child element or non-numeric text throws.
    /// </summary>
    public Vector2 ReadVector2(XmlNode node,string xn,string yn)
    {
        float x = float.Parse(node.SelectSingleNode(xn).InnerText );
        float y = float.Parse(node.SelectSingleNode(yn).InnerText );
        Vector2 v = new Vector2(x / scale, -y / scale);
        return v;
    }

    /// <summary>
    /// Clears the trigger when the component starts, so a value left set in the scene does not
    /// cause a rebuild on the first Update.
    /// </summary>
    void Start()
    {
        loadMeshes = false;
    }
    public void LoadStuff()
    {
        doc = new XmlDocument();
        doc.XmlResolver = null;
    doc.LoadXml(xml.text);
        // Each matching polygon element is treated as exactly one triangle with x1..y3 children.
        XmlNodeList polyList = doc.DocumentElement.SelectNodes("grounds/polygon");
        Debug.Log("Nodes " + polyList.Count);
        // Removes the previous Shapes root with all its children, so repeated loads replace meshes
        // instead of stacking them. DestroyImmediate is needed because this can run in the editor
        // outside play mode.
        if (shapes != null)
        {
            DestroyImmediate(shapes);
            shapes = null;
        }
          shapes = new GameObject("Shapes");
        foreach (XmlNode polyNode in polyList)
        {
            Vector2[] v2s = new Vector2[3];
            v2s[0] = ReadVector2(polyNode,"x1","y1");
            v2s[1] = ReadVector2(polyNode,"x2","y2");
            v2s[2] = ReadVector2(polyNode,"x3","y3");
            var go = new GameObject();
            MeshFilter mf = go.AddComponent(typeof(MeshFilter)) as MeshFilter;
            Mesh loadedMesh = Create2DMesh(v2s);
            Mesh mesh = new Mesh();
            // The two matrices handed to MeshExtrusion.ExtrudeMesh offset the flat triangle by
            // -extrustionAmount and +extrustionAmount on z.
            Matrix4x4 start = Matrix4x4.TRS(Vector3.forward * -extrustionAmount, Quaternion.identity, new Vector3(1, 1, 1));
            Matrix4x4 end = Matrix4x4.TRS(Vector3.forward * extrustionAmount, Quaternion.identity, new Vector3(1, 1, 1));
            Matrix4x4[] extrusion = new Matrix4x4[2]{
    start,
    end,
};
            MeshExtrusion.ExtrudeMesh(loadedMesh,mesh,extrusion,invertF);
            mf.mesh = mesh;
            MeshRenderer mr = go.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
            mr.material = mat;
            go.AddComponent(typeof(MeshCollider));
            go.transform.parent = shapes.transform;
            go.transform.position = transform.position;
            shapes.transform.localPosition = new Vector3(0, 0, 0);
        }
        shapes.transform.position = new Vector3(0, 0, 1);
        // Added only after every triangle has been parented, so Execute sees the full set of
        // children.
        var cc = shapes.AddComponent<CombineChildren>();
        cc.Execute();

    }
    

    /// <summary>
    /// Builds one flat triangle at z=0. The index list is fixed at 0,1,2, so poly needs at least
    /// three points, and any extra points become vertices that no triangle uses.
    /// </summary>
    private static Mesh Create2DMesh(Vector2 [] poly)
    {
        int[] indices = { 0, 1, 2 };
        Mesh mesh = new Mesh();
        Vector3[] vertices3 = new Vector3[poly.Length];
        for (int i=0;i<poly.Length;i++)
        {
            vertices3[i].x = poly[i].x;
            vertices3[i].y = poly[i].y;
            vertices3[i].z = 0;
        }

        int[] newIndices = new int[3];

        // With three indices this loop runs once, copying the single triangle.
        for (int i = 0; i < indices.Length; i += 3)
        {
            newIndices[i] = indices[i];
            newIndices[i + 1] = indices[i + 1];
            newIndices[i + 2] = indices[i + 2];
        }

        mesh.vertices = vertices3;
        mesh.triangles = newIndices;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();
        return mesh;
    }
    void Update()
    {
        if (loadMeshes)
        {
            loadMeshes = false;
            LoadStuff();
        }
    }

    /// <summary>
    /// Builds a closed prism between z=-10 and z=10, using the fixed first triangle for both caps.
    /// Vertices 0..count-1 form the front ring and count..2*count-1 the back ring. The index array
    /// holds 3 front, 3 back and 6 per edge; for a triangle (count 3) that is 3+3+18 = 24 indices.
    /// </summary>
    private static Mesh CreateMesh(Vector2[] poly)
    {
        int[] indices = { 0, 1, 2 };
        Mesh mesh = new Mesh();
        int count = poly.Length;
        Vector3[] vertices3 = new Vector3[count * 2];
        for (int i = 0; i < count; i++)
        {
            vertices3[i] = new Vector3(poly[i].x, poly[i].y, -10);
            vertices3[i + count] = new Vector3(poly[i].x, poly[i].y, 10);
        }

        int[] triangles = new int[indices.Length * 2 + count * 6];
        int offset = 0;

        // front face
        for (int i = 0; i < indices.Length; i += 3)
        {
            triangles[i] = indices[i];
            triangles[i + 1] = indices[i + 1];
            triangles[i + 2] = indices[i + 2];
        }
        offset += indices.Length;

        // back face, reversed winding
        for (int i = 0; i < indices.Length; i += 3)
        {
            // Adding count points the back cap at the z=10 copies of the same vertices.
            triangles[offset + i] = indices[i + 2] + count;
            triangles[offset + i + 1] = indices[i + 1] + count;
            triangles[offset + i + 2] = indices[i] + count;
        }
        offset += indices.Length;

        // side walls
        for (int i = 0; i < count; i++)
        {
            // Wraps the last edge back to vertex 0 to close the loop, e.g. count 3 and i=2 give
            // next=0. Each edge becomes two triangles joining the front and back rings.
            int next = (i + 1) % count;
            triangles[offset] = i;
            triangles[offset + 1] = i + count;
            triangles[offset + 2] = next;
            triangles[offset + 3] = next;
            triangles[offset + 4] = next + count;
            triangles[offset + 5] = i + count;
            offset += 6;
        }

        mesh.vertices = vertices3;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();
        return mesh;
    }
}
