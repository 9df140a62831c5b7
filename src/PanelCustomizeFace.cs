/*
 * Connects five face sliders to mesh modifiers of the current actor's custom head each time its
 * container is about to show. The jaw width slider receives both the "JawWidth" and "Cheekbone"
 * modifiers, so one slider drives two; the other four get one each. If the model returns no
 * modifier manager, the sliders receive nothing.
 */
using UnityEngine;

public class PanelCustomizeFace : MonoBehaviour, ContainerListener
{

	public BtnMeshModSlider sliderBrow;
	public BtnMeshModSlider sliderNose;
	public BtnMeshModSlider sliderMouth;
	public BtnMeshModSlider sliderJawWidth;
	public BtnMeshModSlider sliderJawLength;
	
	protected SimpleGUIContainer myContainer;
	
	// Initialization
	void Start ()
	{
		myContainer = (SimpleGUIContainer)GetComponent (typeof(SimpleGUIContainer));
		if (myContainer != null) {
			myContainer.setContainerListener (this);
		}
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#preShowContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void preShowContents (SimpleGUIContainer container)
	{
		// Runs on every show, so addMeshModifier is called again each time the panel opens.
		MeshModMgr meshModMgr = PlayerInterface.instance.currentActor.gameModel.getCustomHeadMeshModMgr ();
		if (meshModMgr != null) {
			sliderBrow.addMeshModifier (meshModMgr.getById ("Brow"));
			sliderNose.addMeshModifier (meshModMgr.getById ("Nose"));
			sliderMouth.addMeshModifier (meshModMgr.getById ("Mouth"));
			sliderJawWidth.addMeshModifier (meshModMgr.getById ("JawWidth"));
			sliderJawWidth.addMeshModifier (meshModMgr.getById ("Cheekbone"));
			sliderJawLength.addMeshModifier (meshModMgr.getById ("JawLength"));
		}
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#preHideContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void preHideContents (SimpleGUIContainer container)
	{
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#selectionChanged(SimpleGUIContainerPerPixelClicks)
	 */
	public void selectionChanged (SimpleGUIContainer container)
	{
	}
	
	/* (non-Javadoc)
	 * @see ContainerListener#postShowContents(SimpleGUIContainerPerPixelClicks)
	 */
	public void postShowContents (SimpleGUIContainer container)
	{
	}
}
