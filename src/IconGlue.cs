using UnityEngine;

/// <summary>
/// Snaps the renderer's bounds to a screen edge seen by GUICamera, once in Awake, then adds Offset.
/// </summary>
public class IconGlue : MonoBehaviour {

    public Camera GUICamera;
    public eLepyVertical Vertical;
    public eLepyHorizontal Horizontal;

    public Transform Parent;
    public bool OutsideGlue;

    public Vector3 Offset = Vector3.zero;

    void Awake()
    {
        UpdateLepy();
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Glues again with the master's camera.
    /// </summary>
    public void UpdateLepy(Camera camera)
    {
        GUICamera = camera;
        ManualInit();
    }

    /// <summary>
    /// Glues again. The snap alone sets a glued axis whatever the position, so Offset is left out of
    /// it and added again on the glued axes only; the others keep it from the first glue, so
    /// repeated calls do not drift.
    /// </summary>
    public void ManualInit()
    {
        Vector3 offset = Offset;
        Offset = Vector3.zero;
        UpdateLepy();
        Offset = offset;
        Vector3 pos = transform.position;
        if (Vertical != eLepyVertical.NieLep) pos.y += offset.y;
        if (Horizontal != eLepyHorizontal.NieLep) pos.x += offset.x;
        transform.position = pos;
    }

    void UpdateLepy()
    {
        float x_min = 0;
        float y_min = 0;
        float x_max = Screen.width;
        float y_max = Screen.height;
        if (Vertical == eLepyVertical.Gora)
        {
            Vector3 corner = GUICamera.WorldToScreenPoint(renderer.bounds.max);
            // The edge is fixed in screen space and turned back to world space at the same depth;
            // the x passed here does not matter, since only y is used.
            Vector3 edge = GUICamera.ScreenToWorldPoint(new Vector3(corner.y, y_max, corner.z));

            Vector3 pos = transform.position;
            // The shift is by the gap between the bounds edge and the screen edge, so the bounds
            // edge ends up on the screen border.
            pos.y += edge.y - renderer.bounds.max.y;
            transform.position = pos;
        }
        if (Vertical == eLepyVertical.Dol)
        {
            Vector3 corner = GUICamera.WorldToScreenPoint(renderer.bounds.min);
            Vector3 edge = GUICamera.ScreenToWorldPoint(new Vector3(corner.y, y_min, corner.z));

            Vector3 pos = transform.position;
            pos.y += edge.y - renderer.bounds.min.y;
            transform.position = pos;
        }
        if (Horizontal == eLepyHorizontal.Prawo)
        {
            Vector3 corner = GUICamera.WorldToScreenPoint(renderer.bounds.max);
            Vector3 edge = GUICamera.ScreenToWorldPoint(new Vector3(x_max, corner.y, corner.z));

            Vector3 pos = transform.position;
            pos.x += edge.x - renderer.bounds.max.x;
            transform.position = pos;
        }
        if (Horizontal == eLepyHorizontal.Lewo)
        {
            Vector3 corner = GUICamera.WorldToScreenPoint(renderer.bounds.min);
            Vector3 edge = GUICamera.ScreenToWorldPoint(new Vector3(x_min, corner.y, corner.z));

            Vector3 pos = transform.position;
            pos.x += edge.x - renderer.bounds.min.x;
            transform.position = pos;
        }
        transform.position += Offset;
    }
}
