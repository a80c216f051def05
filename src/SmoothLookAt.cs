using UnityEngine;

/// <summary>
/// Each frame after other updates, turns this object toward Target, either smoothly or at once.
/// </summary>
public class SmoothLookAt : MonoBehaviour {

	public Transform Target;
	private Vector3 tmp;
	public float Damping = 6.0f;
	public bool Smooth = true;
	
	void Start ()
	{
		//freezes the rigidbody rotation when the script starts for the first time
		if (rigidbody)
		{
			rigidbody.freezeRotation = true;
		}
	}
	
	protected void LateUpdate () 
	{
		//Checks for a target and if there is a target it lets the object look at it
		if (Target) {
			tmp = new Vector3(Target.position.x, Target.position.y, Target.position.z);
				if (Smooth) {
					Quaternion rotation = Quaternion.LookRotation(tmp - transform.position);
					// The slerp factor is deltaTime times Damping, so at 60 fps with Damping 6
					// each frame closes about a tenth of the remaining angle.
					transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * Damping);
					// Pitch is zeroed after the slerp, so the smoothed turn stays level; the
					// unsmoothed LookAt keeps it.
					transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,transform.eulerAngles.z);
				} else {
					transform.LookAt(tmp);
				}
		}
	}
}
