/*
 * Keeps this object's Camera aspect equal to ScreenManager.Aspect each time ScreenManager raises
 * EventResolutionChanged. It subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class CameraAspectFix : MonoBehaviour
{

    void Awake()
    {
        ScreenManager.EventResolutionChanged += this.EvResolutionChanged;
    }

    void OnDestroy()
    {
        ScreenManager.EventResolutionChanged -= this.EvResolutionChanged;
    }

    void EvResolutionChanged()
    {
        Camera myCamera = GetComponent<Camera>();

        if (myCamera != null)
        {
            myCamera.aspect = ScreenManager.Aspect;
        }
    }
}
