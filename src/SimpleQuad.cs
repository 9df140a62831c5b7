using UnityEngine;

/// <summary>
/// A simple Quad that allows post-processing on UVs
/// </summary>
[AddComponentMenu("SimpleGUI/SimpleQuad")]
public class SimpleQuad : SimpleGUIMesh
{
	//adjust size for 4:3
	public static float factor43 	= 0.8f;
	//adjust size for 16:9 (iphone5)
	public static float factor169 	= 1.3f;
	//scale size based on ratio
	public static bool adjustSizeForScreenRatio = true;
	
	/// <summary>
	/// Init after initialization by GUI class. Create mesh if not done so, adjust size and call update
	/// </summary>
	public override void init()
	{
		if (initialized)
			return;
		
		// Read before base.init; used only to convert screen-relative widths.
		float screenRatio = (float)Screen.width / (float)Screen.height;
		
		//check init settings
		base.init();
		
		//create geometry for initial size
		initMeshSize();
		
		//adjust size for device ratio, if required for object
		if (adjustSizeForScreenRatio && !sizeIsScreenRel)
		{
			float factor = 1.0f;
			if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect16x9)
				factor = factor169;
			else if (SimpleGUI.aspect == SimpleGUI.ScreenAspect.Aspect4x3)
				factor = factor43;
				
			size *= factor;
		}
		
		// convert relative size to absolute world size 
		if (sizeIsScreenRel)
		{
			// Relative size times the full ortho view; with ORTHO_SIZE 5 and ratio 1.5, a relative
			// width of 0.1 gives 0.1*5*2*1.5 = 1.5 world units.
			size.x = size.x * SimpleGUI.ORTHO_SIZE * 2.0f *screenRatio; 
			size.y = size.y * SimpleGUI.ORTHO_SIZE * 2.0f;
			
			// A zero on one axis copies the other, giving a square quad from a single given
			// dimension.
			if (size.x == 0)
				size.x = size.y;
			if (size.y == 0)
				size.y = size.x;
		}
		
		//create quad
		createQuad();
		
		//add to GUI list
		SimpleGUI.instance.addElement(this,false);
	}
	
	/// <summary>
	/// Create mesh data
	/// </summary>
	public void createQuad() 
	{
		createMesh();
		updateQuadGeometry();
		updatePosition();
	}
	

	//quad is centered
	public void updateQuadGeometry()
	{
		//build mesh
		allocateQuads(1);
		
		//center quad vertices
		Vector2 posLL = new Vector2(-0.5f*size.x, -0.5f*size.y);
		Vector2 posUR = new Vector2(0.5f*size.x, 0.5f*size.y);

		//create quad segment
		addQuad( uvLL, uvLL+uvSize, posLL, posUR);
		
		//update 
		updateMesh();
	}
	
	/// <summary>
	/// Get Shreen size in pixels.
	/// </summary>	
	public override void calcScreenRect()
	{
		// Vertex 0 is taken as the lower-left corner and vertex 2 as the upper-right.
		screenLL = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[0]));
		screenUR = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[2]));
		
		r.Set(screenLL.x, screenLL.y, screenUR.x-screenLL.x, screenUR.y-screenLL.y);	
		
		if (textLabel != null)
		{
			textLabel.calcScreenRect();
			// The rect grows to cover the label, so touches on a label sticking out of the quad
			// still count.
			r.merge(textLabel.r);
		}
	}

	/// <summary>
	/// Get width in screen pixels
	/// </summary>	
	public int getScreenWidth()
	{
		Vector2 screenLL	 = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[0]));
		Vector2 screenUR	 = myCam.WorldToScreenPoint(myTransform.TransformPoint(myVertices[2]));
		// Truncated toward zero, not rounded.
		int width = (int) (screenUR.x - screenLL.x);
		
		return width;
	}

	/// <summary>
	/// change size
	/// </summary>
	public void setSize(Vector2 newSize)
	{
		this.size = newSize;
		updateQuadGeometry();
	}	
	
	/// <summary>
	/// changing scale and size from central point
	/// </summary>
	public void meshScaleParametric(Vector2 currentScale)
	{	
		//build mesh
		allocateQuads(1);

		//center quad vertices
		Vector2 posLL = new Vector2(-0.5f*size.x, -0.5f*size.y);
		// Grows from the fixed lower-left corner; a scale of (0.5, 1) draws the left half at half
		// width with half the UV width, so the texture is cropped, not squashed.
		Vector2 posUR = posLL + new Vector2(size.x*currentScale.x, size.y*currentScale.y);
		
		Vector2 uvScaled		= new Vector2(uvSize.x*currentScale.x, uvSize.y*currentScale.y);	
		
		//create quad segment
		addQuad( uvLL, uvLL+uvScaled, posLL, posUR);

		updateMesh();		
		
		calcScreenRect();
	}	
	
	/// <summary>
	/// use to scale the element from left to right.
	/// </summary>
	public void meshScaleParametricLeftToRight(Vector2 currentScale)
	{	
		//build mesh
		allocateQuads(1);

		//center quad vertices		
		Vector2 posUR = new Vector2(0.5f*size.x, 0.5f*size.y);
		// The mirror of meshScaleParametric: the upper-right corner stays fixed and the UVs are
		// taken from the right end of the texture.
		Vector3 posLL = posUR - new Vector2(size.x*currentScale.x, size.y*currentScale.y); 		
		
		
		Vector2 uvScaled		= new Vector2(uvSize.x*currentScale.x, uvSize.y*currentScale.y);	
		
		//create quad segment
		addQuad( uvLL + uvSize - uvScaled, uvLL+uvSize, posLL, posUR);

		updateMesh();		
		
		calcScreenRect();
	}
	
	/// <summary>
	/// use to update the texture coordinates directly
	/// </summary>
	public override void updateUVs(Vector2 lowerLeftUV, Vector2 upperRightUV)
	{
		//Quad UVs
		myUv[0] =  new Vector2 (lowerLeftUV.x, lowerLeftUV.y);
		// Vertex order is LL, UL, UR, LR, matching vertices 0 and 2 used as corners in
		// calcScreenRect.
		myUv[1] =  new Vector2 (lowerLeftUV.x, upperRightUV.y);
		myUv[2] =  new Vector2 (upperRightUV.x, upperRightUV.y);
		myUv[3] =  new Vector2 (upperRightUV.x, lowerLeftUV.y);
	}
	
	/// <summary>
	/// Resize button to fit text size. Prefered after updating the text.
	/// </summary>
	public void resizeToLabel()
	{
		// By default 20% wider and 40% taller than the label's screen size.
		resizeToLabel(1.2f,1.4f);	
	}
	
	public void resizeToLabel(float widthFactor, float heightFactor)
	{
		if (textLabel == null)
			return;
		
		//get scree size of label
		textLabel.calcScreenRect();
		
		//additional space over label
		Vector2 screenSize = new Vector2(textLabel.r.getWidth()*widthFactor, textLabel.r.getHeight()*heightFactor);
		
		//set size over label
		setSize(screenSizeToWorldSize(screenSize));
		
		//update geometry
		updateMesh();
	}
}
