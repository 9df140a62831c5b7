/*
 * Draws a local map that keeps the player marker at the centre by moving the map container, and
 * labels it with locations from groupId, world-region exits and zone connections. Each time the
 * container is about to show, updateContents resets the label pool and rebuilds the time label,
 * the player marker and the map labels. setCurrentRegion must be called first for exit and zone
 * labels and for the region's position update, and loadMapTexture supplies the map image.
 * calcGuiMapPos converts map positions to GUI-relative coordinates.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiMapLocalOverlay : SimpleEventHandler, ContainerListener
{
    public static GuiMapLocalOverlay instance;

    
    protected List<SimplePushButton> listButtons = new List<SimplePushButton>();

    public SimpleGUIContainer mapContainer;
    public SimpleGUIMesh mapElem;
    public SimpleGUIMesh playerElem;
    public SimpleGUIMesh questMarkerElem;
    

    public SimpleGUIElement elemTime;
    

    public string groupId;

    protected MapLocalRegion currentRegion;

    protected Vector2 tmpPos;

    //==============================================================================
	void Start()
	{
	    // mapContainer is overwritten from GetComponent even when that returns null, and the
	    // listener is registered only if a container exists.
	    instance = this;
	    mapContainer = (SimpleGUIContainer)GetComponent(typeof(SimpleGUIContainer));
	    if(mapContainer != null)
	    {
            mapContainer.setContainerListener(this);
        }
	}

    //==============================================================================
    public void setCurrentRegion(MapLocalRegion region)
    {
        currentRegion = region;
    }

    //==============================================================================
    public void loadMapTexture(string mapName)
    {
        // Loads the texture from Resources under maps/<mapName>_map; if no such asset exists, the
        // cast gives null and the material loses its texture.
        mapElem.GetComponent<Renderer>().material.mainTexture = Resources.Load("maps/" + mapName + "_map") as Texture;
    }

    //==============================================================================
    public void preShowContents(SimpleGUIContainer container)
    {
        updateContents();
    }

    //==============================================================================
    public void postShowContents(SimpleGUIContainer container)
    {
    }

    //==============================================================================
    public void preHideContents(SimpleGUIContainer container)
    {

    }

    //==============================================================================
    public void selectionChanged(SimpleGUIContainer container)
    {

    }

    //==============================================================================
    protected void updateContents()
    {
        reset();

        elemTime.setLabelText(MyGameMgr.getTimeDesc(MyGameMgr.gameTick));

        updatePlayerMarker();

        // Location, exit and zone labels are added only when the loaded scene is the scene the
        // player's map data names; otherwise only the time and the player marker update.
        if (PlayerDataMgr.instance.mapScene == Application.loadedLevelName)
        {
            List<LocationDef> locations = LocationDefMgr.getLocationDefsByGroupId(groupId);
            foreach (LocationDef locationDef in locations)
            {
                createMapLabel(locationDef.getText(), locationDef.mapPos, locationDef.id);
            }

            //exits
            if (currentRegion != null)
            {
                // Every WorldRegion in the scene is tried, and only those for which calcMapPos
                // succeeds get a label, taken from the location text of their locationId.
                WorldRegion[] regions = FindObjectsOfType(typeof(WorldRegion)) as WorldRegion[];
                for (int i = 0; i < regions.Length; i++)
                {
                    if (currentRegion.calcMapPos(regions[i].transform.position, out tmpPos))
                    {
                        createMapLabel(LocationDefMgr.getLocationDef(regions[i].locationId).getText(), tmpPos, regions[i].locationId);
                    }
                }
            }

            if (currentRegion != null)
            {
                ZoneConnection[] zoneConnections = FindObjectsOfType(typeof(ZoneConnection)) as ZoneConnection[];
                for (int i = 0; i < zoneConnections.Length; i++)
                {
                    // Zone connections also need showOnLocalMap, and their label and data are the
                    // GameObject name.
                    if (zoneConnections[i].showOnLocalMap && currentRegion.calcMapPos(zoneConnections[i].transform.position, out tmpPos))
                    {
                        createMapLabel(zoneConnections[i].gameObject.name, tmpPos, zoneConnections[i].gameObject.name);
                    }
                }

            }
        }
    }

    //==============================================================================
    protected void updatePlayerMarker()
    {
        if(currentRegion != null)
        {
            // Runs before PlayerDataMgr.instance.mapPos is read below.
            currentRegion.updateMapPos();
        }

        //position the player in the center by moving the map container instead of moving the player
        Vector2 playerGuiRelPos = calcGuiMapPos(PlayerDataMgr.instance.mapPos);
        // Example: a player at GUI position (0.2, 0.3) moves the container to (0.3, 0.2), so the
        // marker, placed at (0.2, 0.3) inside it, ends up at (0.5, 0.5), the centre.
        mapContainer.setPositionGuiRelative(new Vector2(0.5f,0.5f) - playerGuiRelPos);

        playerGuiRelPos = calcGuiMapPos(PlayerDataMgr.instance.mapPos);
        playerElem.setPositionGuiRelative(playerGuiRelPos);

        // The actor's yaw is negated and applied around the screen's z axis, so the marker turns
        // with the actor's heading.
        playerElem.transform.rotation = Quaternion.Euler(0, 0, -PlayerInterface.instance.currentActor.myTransform.rotation.eulerAngles.y);
    }

    //==============================================================================
    public Vector2 calcGuiMapPos(Vector2 relMapPos)
    {
        // x is scaled by the map mesh's width as a fraction of the screen width, and y is inverted
        // as 1 - y before scaling by height; a map rect twice the screen width turns x = 0.25 into
        // 0.5.
        return new Vector2(relMapPos.x * (this.mapElem.r.getWidth() / Screen.width), (1f - relMapPos.y) * (this.mapElem.r.getHeight() / Screen.height));
    }

    //==============================================================================
    protected void createMapLabel(string txt, Vector2 mapPos, string data)
    {

        // Labels are drawn from the container's pool, which reset empties at the start of each
        // update.
        SimpleQuad label = (SimpleQuad)mapContainer.getGuiPoolElement();
        label.setLabelText(txt);
        label.getTextElement().setTextColor(Color.cyan);
        label.relPos = calcGuiMapPos(mapPos);

        // The label is as wide as its text's world width plus 1 and a fixed 0.6 high.
        Vector2 markerSize = new Vector2(label.textLabel.getWorldSize().x + 1, 0.6f);
        label.setSize( markerSize );
        label.show(true);
        // elemData2 keeps the id passed in, a location id or a zone connection's object name, for
        // onEvent to look up.
        label.elemData2 = data;
    }

    //==============================================================================
    protected void reset()
    {
        mapContainer.resetGuiPool();
	}

    //==============================================================================
    public override void onEvent(SimpleGUIElement elem)
    {
        LocationDef locationDef = LocationDefMgr.getLocationDef(elem.elemData2);
    }


}
