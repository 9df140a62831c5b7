using UnityEngine;

/// <summary>
/// A GUI element drawn as a mesh of quads on its own MeshFilter and MeshRenderer. Subclasses
/// build the geometry with createMesh, allocateQuads, addQuad and updateMesh. Each quad's vertices
/// run lower-left, upper-left, upper-right, lower-right.
/// </summary>
public class SimpleGUIMesh : SimpleGUIElement
{
	public Material mat;
	public Color color = Color.white;
	/// <summary>
	/// World size; with sizeIsScreenRel, a fraction of the screen until init converts it.
	/// </summary>
	public Vector2 size = Vector2.zero;
	public bool sizeIsScreenRel = false;
	public Vector2 uvLL = Vector2.zero;
	public Vector2 uvSize = Vector2.one;

	protected Mesh myMesh;
	protected MeshFilter meshFilter;
	protected MeshRenderer meshRenderer;

	protected Vector3[] myVertices;
	protected Vector2[] myUv;
	protected Color[] myColors;
	protected int[] myTriangles;
	protected int numQuads = 0;

	public MeshRenderer getMeshRenderer()
	{
		return meshRenderer;
	}

	/// <summary>
	/// With no size given, the quad takes the pixel size of the used part of its texture.
	/// </summary>
	public void initMeshSize()
	{
		if (size == Vector2.zero && mat != null && mat.mainTexture != null)
		{
			Vector2 pixels = new Vector2(mat.mainTexture.width * uvSize.x, mat.mainTexture.height * uvSize.y);
			size = screenSizeToWorldSize(pixels);
		}
	}

	/// <summary>
	/// Gets or adds the MeshFilter and MeshRenderer and gives the filter this element's mesh and the
	/// renderer its material.
	/// </summary>
	public void createMesh()
	{
		meshFilter = GetComponent<MeshFilter>();
		if (meshFilter == null)
		{
			meshFilter = gameObject.AddComponent<MeshFilter>();
		}
		meshRenderer = GetComponent<MeshRenderer>();
		if (meshRenderer == null)
		{
			meshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		if (myMesh == null)
		{
			myMesh = new Mesh();
			myMesh.name = gameObject.name;
		}
		meshFilter.sharedMesh = myMesh;
		if (mat != null)
		{
			meshRenderer.sharedMaterial = mat;
		}
	}

	/// <summary>
	/// Makes room for count quads and starts filling from the first.
	/// </summary>
	public void allocateQuads(int count)
	{
		myVertices = new Vector3[count * 4];
		myUv = new Vector2[count * 4];
		myColors = new Color[count * 4];
		myTriangles = new int[count * 6];
		numQuads = 0;
	}

	/// <summary>
	/// Adds the next quad, from posLL to posUR in local space, with uvs uvLL to uvUR.
	/// </summary>
	public void addQuad(Vector2 uvLL, Vector2 uvUR, Vector2 posLL, Vector2 posUR)
	{
		int v = numQuads * 4;
		myVertices[v] = new Vector3(posLL.x, posLL.y, 0);
		myVertices[v + 1] = new Vector3(posLL.x, posUR.y, 0);
		myVertices[v + 2] = new Vector3(posUR.x, posUR.y, 0);
		myVertices[v + 3] = new Vector3(posUR.x, posLL.y, 0);

		myUv[v] = new Vector2(uvLL.x, uvLL.y);
		myUv[v + 1] = new Vector2(uvLL.x, uvUR.y);
		myUv[v + 2] = new Vector2(uvUR.x, uvUR.y);
		myUv[v + 3] = new Vector2(uvUR.x, uvLL.y);

		for (int i = 0; i < 4; i++)
		{
			myColors[v + i] = color;
		}

		int t = numQuads * 6;
		myTriangles[t] = v;
		myTriangles[t + 1] = v + 1;
		myTriangles[t + 2] = v + 2;
		myTriangles[t + 3] = v;
		myTriangles[t + 4] = v + 2;
		myTriangles[t + 5] = v + 3;

		numQuads++;
	}

	/// <summary>
	/// Copies the vertex, uv, colour and triangle arrays into the mesh.
	/// </summary>
	public void updateMesh()
	{
		if (myMesh == null || myVertices == null)
		{
			return;
		}
		myMesh.Clear();
		myMesh.vertices = myVertices;
		myMesh.uv = myUv;
		myMesh.colors = myColors;
		myMesh.triangles = myTriangles;
		myMesh.RecalculateBounds();
	}

	/// <summary>
	/// Sets the uvs of the first quad.
	/// </summary>
	public virtual void updateUVs(Vector2 lowerLeftUV, Vector2 upperRightUV)
	{
		myUv[0] = new Vector2(lowerLeftUV.x, lowerLeftUV.y);
		myUv[1] = new Vector2(lowerLeftUV.x, upperRightUV.y);
		myUv[2] = new Vector2(upperRightUV.x, upperRightUV.y);
		myUv[3] = new Vector2(upperRightUV.x, lowerLeftUV.y);
	}

	/// <summary>
	/// Colours every vertex; updateColors or updateMesh puts it on the mesh.
	/// </summary>
	public void setColor(Color c)
	{
		color = c;
		if (myColors != null)
		{
			for (int i = 0; i < myColors.Length; i++)
			{
				myColors[i] = c;
			}
		}
	}

	/// <summary>
	/// A vertical gradient: colorTop on the upper vertices, colorBottom on the lower ones.
	/// </summary>
	public void setColors(Color colorTop, Color colorBottom)
	{
		color = colorTop;
		if (myColors == null)
		{
			return;
		}
		for (int q = 0; q * 4 < myColors.Length; q++)
		{
			myColors[q * 4] = colorBottom;
			myColors[q * 4 + 1] = colorTop;
			myColors[q * 4 + 2] = colorTop;
			myColors[q * 4 + 3] = colorBottom;
		}
	}

	public void updateColors()
	{
		if (myMesh != null && myColors != null)
		{
			myMesh.colors = myColors;
		}
	}

	public override void onShow()
	{
		if (meshRenderer != null)
		{
			meshRenderer.enabled = true;
		}
		calcScreenRect();
	}

	public override void onHide()
	{
		if (meshRenderer != null)
		{
			meshRenderer.enabled = false;
		}
	}

	public override void setClipRect(Vector4 clipRect)
	{
		if (meshRenderer != null)
		{
			meshRenderer.material.SetVector("_ClipRect", clipRect);
		}
	}

	/// <summary>
	/// World bounds of the vertices built so far.
	/// </summary>
	public override Bounds getWorldBounds()
	{
		Transform t = getTransform();
		if (myVertices == null || numQuads == 0)
		{
			return new Bounds(t.position, Vector3.zero);
		}
		Vector3 min = t.TransformPoint(myVertices[0]);
		Vector3 max = min;
		for (int i = 1; i < numQuads * 4; i++)
		{
			Vector3 p = t.TransformPoint(myVertices[i]);
			min = Vector3.Min(min, p);
			max = Vector3.Max(max, p);
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
