/*
 * Gives tall, narrow screens (aspect below 0.47) a main orthographic camera two units larger than
 * its scene size.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraScreenResolution : MonoBehaviour
{
	private float defaultWidth;
	private float defaultHeight;
	public  bool maintainWidth = true;
	[Range(-1f,1f)]
	public int adaptPosition;

	private float CurrentCameraAspect;

	public float defaultCameraSize;
	private Vector3 CameraPos;
	void Awake () {
		// Captured before any change, so calling ChangeCamerSize again never stacks the +2.
		defaultCameraSize = Camera.main.orthographicSize;
		ChangeCamerSize ();
	}

	public void ChangeCamerSize()
	{
		if (Camera.main.aspect < 0.47){
			Camera.main.orthographicSize = defaultCameraSize+2;
		}else{
			Camera.main.orthographicSize = defaultCameraSize;
		}
	}

}
