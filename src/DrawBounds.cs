/*
 * Every frame, draws the renderer's world bounds as a red rectangle in the scene view and prints
 * the object's name with the bounds' height.
 */
using UnityEngine;

public class DrawBounds : MonoBehaviour {

    // Update is called once per frame
    void Update() {
        
        Bounds bounds=renderer.bounds;
        
        // All four corners lie in the plane through the bounds centre, so only the x-y outline is
        // drawn and depth is ignored.
        Vector3 topLeft=new Vector3(bounds.center.x-bounds.size.x/2,bounds.center.y+bounds.size.y/2,bounds.center.z);
        Vector3 bottomLeft=new Vector3(bounds.center.x-bounds.size.x/2,bounds.center.y-bounds.size.y/2,bounds.center.z);
        Vector3 topRight=new Vector3(bounds.center.x+bounds.size.x/2,bounds.center.y+bounds.size.y/2,bounds.center.z);
        Vector3 bottomRight=new Vector3(bounds.center.x+bounds.size.x/2,bounds.center.y-bounds.size.y/2,bounds.center.z);
        
        
        Debug.DrawLine(topLeft,topRight, Color.red);
        Debug.DrawLine(topLeft,bottomLeft, Color.red);
        Debug.DrawLine(bottomLeft,bottomRight, Color.red);
        Debug.DrawLine(bottomRight,topRight, Color.red);
        
        print(name+" "+bounds.size.y);
    }
}
