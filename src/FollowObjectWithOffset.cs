/*
 * Each LateUpdate eases this object's x and z toward the target position minus offset, leaving y
 * unchanged, and moves only while the horizontal gap exceeds minDist.
 */
using UnityEngine;

public class FollowObjectWithOffset : MonoBehaviour
{
	public Transform target;

	public float minDist;
	public float smoothTime = 0.3F;
	public Vector3 offset;
	
	void Start()
	{
	}
	

	void LateUpdate()
	{
		float dist = Vector3.Distance(new Vector3(transform.position.x, 0.0f, transform.position.z), new Vector3(target.position.x - offset.x, 0.0f, target.position.z - offset.z));

		// The Lerp factor is deltaTime times smoothTime, e.g. 0.016 × 0.3 ≈ 0.005 per frame, so a
		// larger smoothTime follows faster; Mathf.Lerp clamps it at 1.
		float newPosX = Mathf.Lerp(transform.position.x, target.position.x - offset.x, Time.deltaTime * smoothTime);
		float newPosZ = Mathf.Lerp(transform.position.z, target.position.z - offset.z, Time.deltaTime * smoothTime);

		if (dist > minDist) 
		{
			transform.position = new Vector3(newPosX, transform.position.y, newPosZ);
		}
	}
}
