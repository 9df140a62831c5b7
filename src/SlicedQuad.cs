/*
 * Builds a quad mesh from three pieces cut at borderSlicePercent insets: a lower-left corner
 * square, a left edge strip and a centre panel. init sets the transform and camera itself and
 * registers with SimpleGUI instead of calling base.init. calcScreenRect uses the extremes of all
 * vertices so the rect covers every piece.
 */
using UnityEngine;

[AddComponentMenu("SimpleGUI/SlicedQuad")]
public class SlicedQuad : SimpleQuad
{
	public float borderSlicePercent = 0.04f;

	public override void init()
	{
		myTransform = transform;
		myCam = SimpleGUI.instance.getCamera();

		this.createSlicedQuad();

		SimpleGUI.instance.addElement(this);
	}

	public void createSlicedQuad()
	{
		this.createMesh();
		// Room for the three addQuad calls below.
		this.allocateQuads(3);

		Vector2 LL = new Vector2(-0.5f, -0.5f);
		Vector2 UL = new Vector2(-0.5f, 0.5f);
		Vector2 UR = new Vector2(0.5f, 0.5f);

		// The same fraction insets both the UVs and the local corners of the unit quad, which
		// spans -0.5 to 0.5; at 0.04 each cut is 4% of the unit size.
		Vector2 diffPt = new Vector2(borderSlicePercent, borderSlicePercent);
		Vector2 uvUR = this.uvLL + this.uvSize;
		Vector2 uvUL = new Vector2(this.uvLL.x, uvUR.y);

		this.addQuad(this.uvLL, this.uvLL + diffPt, LL, LL + diffPt);
		this.addQuad(new Vector2(this.uvLL.x, this.uvLL.y + borderSlicePercent), new Vector2(uvUL.x + borderSlicePercent, uvUL.y - borderSlicePercent), new Vector2(LL.x, LL.y + borderSlicePercent), new Vector2(UL.x + borderSlicePercent, UL.y - borderSlicePercent));
		this.addQuad(new Vector2(this.uvLL.x + borderSlicePercent, this.uvLL.y + borderSlicePercent), new Vector2(uvUR.x - borderSlicePercent, uvUR.y - borderSlicePercent), new Vector2(LL.x + borderSlicePercent, LL.y + borderSlicePercent), new Vector2(UR.x - borderSlicePercent, UR.y - borderSlicePercent));

		this.updateMesh();
		this.updatePosition();
	}

	public override void calcScreenRect()
	{
		// The rect spans the lower-left and upper-right extents of all pieces' vertices.
		Vector3 localMin = myVertices[0];
		Vector3 localMax = myVertices[0];
		for (int i = 1; i < myVertices.Length; i++)
		{
			localMin = Vector3.Min(localMin, myVertices[i]);
			localMax = Vector3.Max(localMax, myVertices[i]);
		}
		screenLL = myCam.WorldToScreenPoint(myTransform.TransformPoint(localMin));
		screenUR = myCam.WorldToScreenPoint(myTransform.TransformPoint(localMax));
		r.Set(screenLL.x, screenLL.y, screenUR.x - screenLL.x, screenUR.y - screenLL.y);
	}

}
