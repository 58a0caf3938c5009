/*
 * While selected in the editor, converts the viewport position and depth to a world point through
 * this object's Camera, marks it with a yellow sphere and moves target there.
 */
using UnityEngine;

public class CameraViewportToWorldPoint : MonoBehaviour 
{

	public GameObject target;

	[Range(0, 1)]
	public float screenX;
	
	[Range(0, 0.5f)]
	public float screenY;
	
	[Range(4, 34)]
	public float screenZ;

	void Start () 
	{
	}
	
	void OnDrawGizmosSelected()
    {
		Vector3 pos = GetComponent<Camera>().ViewportToWorldPoint(new Vector3(screenX, screenY, screenZ));
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(pos, 0.1f);
		
		if(target)
			target.transform.position = pos;
	}
}
