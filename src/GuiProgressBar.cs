/*
 * Sizes a quad horizontally to show a percentage, mapping 0 to 100 onto a mesh scale between
 * offsetZero and offsetFull, and shows or hides the quad and its background on demand.
 */
using UnityEngine;

public class GuiProgressBar : MonoBehaviour
{
    public float offsetZero;
    public float offsetFull = 1.0f;

    public SimpleQuad quadBackground;

    public int varPercent;

    public bool isLeftToRight;
    public bool hideIfZero;

    protected bool visible;

    protected SimpleQuad quad;
    protected float total;
    protected Vector2 meshScale;
    private bool increase;

    //==============================================================================
    void Start()
    {
        init();
    }

    //==============================================================================        
    protected void init()
    {
        quad = GetComponent<SimpleQuad>();
        // The span is worked out once in Start, so later changes to the offsets are not picked up.
        total = offsetFull - offsetZero;
        this.varPercent = 0;
    }
    
    //==============================================================================
    public void forceReset()
    {
        this.varPercent = 0;
    }

    //==============================================================================
    public void showProgress(int percent)
    {
        // quad is assigned in Start, so this needs Start to have run first.
        if(!quad.isEnabled)
        {
            quad.show(true);   
        }
        if(!quadBackground.isEnabled)
        {
            quadBackground.show(true);   
        }
        
        varPercent = percent;
        
        meshScale.y = 1;
        float factor = varPercent * 0.01f;
        // With offsetZero 0.1 and offsetFull 1, 50 percent gives 0.1 + 0.5 × 0.9 = 0.55. Nothing
        // is clamped, so 150 percent goes past offsetFull.
        meshScale.x = offsetZero + factor * total;
        if(isLeftToRight)
        {
            // isLeftToRight selects the quad's left-to-right scaling; otherwise
            // meshScaleParametric is used.
            quad.meshScaleParametricLeftToRight(meshScale);
        }
        else
        {
            quad.meshScaleParametric(meshScale);
        }
    }

    //==============================================================================
    public void hideProgress()
    {
        // Each quad is hidden only if it is currently enabled.
        if(quad.isEnabled)
        {
            quad.hide(true);
        }
        if(quadBackground.isEnabled)
        {
            quadBackground.hide(true);
        }
    }

    //==============================================================================
    protected int getTestPercent()
    {
        if(increase)
        {
            if(varPercent < 100)
            {
                return varPercent + 1;
            }
            else
            {
                increase = false;
                return varPercent;
            }
        }
        else
        {
            if(varPercent > 0)
            {
                return varPercent - 1;
            }
            else
            {
                increase = true;
                return varPercent;
            }
        }
    }
}
