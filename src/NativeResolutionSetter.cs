/*
 * Sets the tk2d camera's native resolution to the current screen size each time the component is
 * enabled, in the editor as well as at runtime.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NativeResolutionSetter : MonoBehaviour {

    
    tk2dCamera tk2dCam;

	void OnEnable () 
    {
        UpdateSize();
    }

    void UpdateSize()
    {
        if (tk2dCam == null)
            tk2dCam = gameObject.GetComponent<tk2dCamera>();
        tk2dCam.nativeResolutionWidth = Screen.width;
        tk2dCam.nativeResolutionHeight = Screen.height;
	}
}
