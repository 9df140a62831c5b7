/*
 * Floating text label that follows a transform at a fixed offset and writes the same string to the
 * main and shadow text meshes. It hides itself about three seconds after setInfo.
 */
using UnityEngine;

public class WorldText : MonoBehaviour
{
    public GameObject objIcon;
    public TextMesh txtMesh;
    public TextMesh txtMeshShadow;

    protected Transform t;
    protected Vector3 offset;
    protected float timeHide;

    //======================================================

    void Start()
    {
    }

    //======================================================

    public void setInfo(Transform t, Vector3 offset, string text)
    {
        this.t = t;
        this.offset = offset;
        txtMesh.text = text;
        txtMeshShadow.text = text;

        timeHide = Time.time + 3f;

        if (t != null)
            transform.position = t.position + offset;
    }

    //======================================================

    void Update()
    {
        if(t != null)
        {
            transform.position = t.position + offset;

            // Hiding clears t, so the label stays inactive until setInfo runs again; with a null
            // transform it neither follows nor times out.
            if (Time.time > timeHide)
            {
                t = null;
                gameObject.SetActive(false);
            }
        }
    }

}
