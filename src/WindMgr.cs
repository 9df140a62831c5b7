/*
 * Holds wind material settings and a coroutine that randomly walks `offsetFactor` once per second.
 * Each step moves it up or down by 0.1 with equal odds, clamped to the range 0.3 to 1.
 */
using UnityEngine;
using System.Collections;

public class WindMgr : MonoBehaviour
{
    public Material[] windMaterials;
    protected float currentTime = 0;
    public float speedFactor = 0.2f;
    public float power = 0.2f;
    protected float offsetFactor = 0.6f;

    void Start()
    {

    }

    private IEnumerator updateOffsetFactor()
    {
        while (true)
        {
            // `Range(0, 100)` yields 0–99, so values 0–49 (half the outcomes) raise the factor.
            if (Random.Range(0, 100) < 50)
            {
                offsetFactor += 0.1f;
                if (offsetFactor > 1)
                {
                    offsetFactor = 1;
                }
            }
            else
            {
                offsetFactor -= 0.1f;
                if (offsetFactor < 0.3f)
                {
                    offsetFactor = 0.3f;
                }
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
}
