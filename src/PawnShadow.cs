/*
 * Places a flat shadow on the terrain each frame, after movement has run. The light source keeps
 * its start offset, shifted by FirstPoint's x and z. A ray toward FirstPoint sets the shadow's
 * position, and a ray toward SecondPoint turns the shadow to face that hit.
 */
using UnityEngine;

public class PawnShadow : MonoBehaviour {

	public Transform LightSource;
	public Transform FirstPoint;
	public Transform SecondPoint;
	public LayerMask TerrainLayer;
	Transform tra;
	Vector3 defaultPos;

	void Start () {
		tra = transform;
		tra.parent = null;
		defaultPos = LightSource.position;

	}

	void LateUpdate () {
		RaycastHit rayHit;

		LightSource.position = new Vector3 (defaultPos.x + FirstPoint.position.x, defaultPos.y, defaultPos.z + FirstPoint.position.z);
		LightSource.LookAt (FirstPoint);

		if (Physics.Raycast (LightSource.position, LightSource.forward, out rayHit, 200f, TerrainLayer)) {
			// The height is held at 0.01 above the ground; if the ray misses, the shadow keeps
			// last frame's position.
			tra.position = new Vector3 (rayHit.point.x, 0.01f, rayHit.point.z);
		}

		LightSource.LookAt (SecondPoint);
		if (Physics.Raycast (LightSource.position, LightSource.forward, out rayHit, 200f, TerrainLayer)) {

			tra.LookAt (new Vector3 (rayHit.point.x, 0.01f, rayHit.point.z));
		}	
	}
}
