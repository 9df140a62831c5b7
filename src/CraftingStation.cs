/*
 * Turns a scene object into a crafting station of one of two kinds, each tied to one crafting
 * attribute and one display name. On start it records that attribute, shows or hides the attached
 * particles and lights to match the lit flag, and renames the object. When a game manager exists,
 * cooking fires also get a yellow map icon. Activation is throttled to once a second: it lights an
 * unlit station with a sound and a short pause, then configures the crafting panel with the
 * station type and attribute list and shows only the GUI elements tagged for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CraftingStation : MonoBehaviour {

    public enum StationType
    {
        WorkTable,
        CookingFire
    }

    public StationType type;
    public bool isLit = false;

    public GameObject objParticles = null;
    public AudioClip clipLight;

    protected float timeLastActivate = 0f;

    /// <summary>
    /// Attribute list handed to the crafting panel; Start adds one entry for each of the two known
    /// types, so any other type value leaves it empty.
    /// </summary>
    protected List<Attribute.AttributeId> atts = new List<Attribute.AttributeId>();

    public static string getStationDesc(StationType type)
    {
        if (type == StationType.WorkTable) return "Work Table";
        if (type == StationType.CookingFire) return "Cooking Fire";
        return string.Empty;
    }

    /// <summary>
    /// Maps a crafting attribute back to the same display strings as the type overload; any other
    /// attribute gives an empty string.
    /// </summary>
    public static string getStationDesc(Attribute.AttributeId att)
    {
        if (att == Attribute.AttributeId.ALCHEMY) return "Work Table";
        if (att == Attribute.AttributeId.COOKING) return "Cooking Fire";
        return string.Empty;
    }

    void Start () {

        if (type == StationType.WorkTable) atts.Add(Attribute.AttributeId.ALCHEMY);
        else if (type == StationType.CookingFire) atts.Add(Attribute.AttributeId.COOKING);

        // Syncs the effects with the inspector value of isLit, so a station placed already lit
        // shows its fire from the start.
        if (!isLit)
        {
            GameUtil.disableAllParticleEffects(objParticles);
            GameUtil.disableAllLights(objParticles);
        }
        else
        {
            GameUtil.enableAllParticleEffects(objParticles);
            GameUtil.enableAllLights(objParticles);
        }

        gameObject.name = getStationDesc(type);

        // Without a game manager only the effects and the name are set; no map icon is added.
        if (GameMgr.instance == null) return;

        if (type == StationType.CookingFire)
        {
            KGFMapIcon cmpc = gameObject.AddComponent<KGFMapIcon>();
            cmpc.itsDataMapIcon.itsCategory = "campfire";
            cmpc.itsDataMapIcon.itsRotate = true;
            cmpc.SetTextureIcon(MyGameMgr.getInstance().iconTexNpc);
            cmpc.SetColor(Color.yellow);
            cmpc.itsDataMapIcon.itsIconScale = 0.06f;
        }

    }
    
    void onActivate()
    {
        // Ignores repeats within one second of the last accepted activation; calls at 10.0 s and
        // 10.4 s start only one coroutine.
        if(Time.time - timeLastActivate < 1f)
        {
            return;
        }
        timeLastActivate = Time.time;
        StartCoroutine(doActivate());
    }

    protected IEnumerator doActivate()
    {
        SimpleGUI.instance.hideAllElements();

        if (!isLit)
        {
            isLit = true;
            GameUtil.enableAllParticleEffects(objParticles);
            GameUtil.enableAllLights(objParticles);
            SoundPoolMgr.instance.playClip(gameObject, clipLight);
            // The 0.6 s wait happens only when the station is first lit; an already lit station
            // opens its panel in the same frame.
            yield return new WaitForSeconds(0.6f);
        }

        GuiCraftStationPanel.instance.config(type, atts);
        SimpleGUI.instance.showOnlyElementsWithTag("GuiCraftingStation");        
    }

}
