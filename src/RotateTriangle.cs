/*
 * Spins the object about its Z axis at mRoateSpeed degrees per second and restarts the angle at
 * zero after a full turn.
 */
using UnityEngine;

public class RotateTriangle : MonoBehaviour {
	
	private float mAngleZ;

	[SerializeField]
    private float mRoateSpeed = 80.0f;
	
	// Update is called once per frame
	void Update ()
    {
        mAngleZ += mRoateSpeed * Time.deltaTime;
		if (mAngleZ >= 360.0f) {
			mAngleZ = 0.0f;
		}
        transform.localEulerAngles = new Vector3(0.0f, 0.0f, mAngleZ);
	}
}
