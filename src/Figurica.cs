/*
 * Turns the object after every update to face the camera horizontally, keeping its own height.
 */
using UnityEngine;

public class Figurica : MonoBehaviour
{
    public Transform MyCamera;

    void Start()
    {
        
    }

    private void LateUpdate()
    {
        Vector3 lookPos = new Vector3(MyCamera.position.x, transform.position.y, MyCamera.position.z);
        transform.LookAt(lookPos);
    }
}
