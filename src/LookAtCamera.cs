using UnityEngine;

//This class is for pawns top-along the camera.
public class LookAtCamera : MonoBehaviour
{
		void Start ()
		{

		}

		void Update ()
		{
				// The pawn turns toward the main camera every frame so it always faces the viewer.
				transform.LookAt (Camera.main.transform);
		}
}
