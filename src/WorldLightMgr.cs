/*
 * Switches the scene between outdoor and indoor lighting by enabling or disabling the outdoor
 * lights. In outdoor mode it also resets each light's culling mask and applies the default fog.
 * Static helpers set or clear a single layer bit in a light's mask, and the last Awake to run sets
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldLightMgr : MonoBehaviour
{
    public enum WorldLightMode
    {
        OUTDOOR,
        INDOOR
    }

    public static WorldLightMgr instance = null;

    public WorldLightMode worldLightMode;
    public Light[] outdoorLights;

    private void Awake()
    {
        instance = this;

        if (GameMgr.instance == null) { return; }
    }

    static public void unCullLayer(Light light, int layer)
    {
        light.cullingMask |= (1 << layer);
    }

    static public void cullLayer(Light light, int layer)
    {
        // The bit is cleared only if it is set, since XOR would otherwise set it; for layer 8 the
        // bit is 256.
        if ((light.cullingMask & (1 << layer)) != 0)
        {
            light.cullingMask ^= (1 << layer);
        }
    }

    static public void enableLightMasks(Light light)
    {
        // Lights listed as special keep their masks untouched.
        for (int ii = 0; ii < MyGameMgr.getInstance().specialLights.Length; ii++)
        {
            if (light == MyGameMgr.getInstance().specialLights[ii])
                return;
        }

        unCullLayer(light, MyGameMgr.LAYER_ACTIVATABLE);
        unCullLayer(light, MyGameMgr.LAYER_WORLD_PHYSICS);
        cullLayer(light, MyGameMgr.LAYER_POST_GUI);
        // Four consecutive GUI layers starting at LAYER_GUI0 are excluded from the light.
        for (int ii = 0; ii < 4; ii++)
        {
            cullLayer(light, MyGameMgr.LAYER_GUI0 + ii);
        }
    }

    public void setLightMode(WorldLightMode lightMode)
    {
        worldLightMode = lightMode;
        if (worldLightMode == WorldLightMode.OUTDOOR)
        {
            setLightState(outdoorLights, true);
            for (int ii = 0; ii < outdoorLights.Length; ii++)
            {
                enableLightMasks(outdoorLights[ii]);
            }
            MyGameMgr.getInstance().applyDefaultFog();
        }
        else if (worldLightMode == WorldLightMode.INDOOR)
        {
            // Indoor mode only disables the outdoor lights; masks and fog are left as they are.
            setLightState(outdoorLights, false);
        }
    }

    /// <summary>
    /// Applies worldLightMode to the outdoor lights.
    /// </summary>
    public void updateLighting()
    {
        setLightMode(worldLightMode);
    }

    protected void setLightState(Light[] lights, bool b)
    {
        for (int ii = 0; ii < lights.Length; ii++)
        {
            // Null entries in the array are skipped.
            if (lights[ii] != null)
            {
                lights[ii].enabled = b;
            }
        }
    }
}
