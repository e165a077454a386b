/*
 * Spins the object about its vertical axis at 22.5 degrees per second (-90 × 0.25) until the first
 * touch drag. After that, each drag turns it 1.5 degrees per pixel of horizontal movement in the
 * opposite direction, and nothing here restarts the spin.
 */
using UnityEngine;

public class BusRotator : MonoBehaviour {
   
    public bool isRotation;
    // Use this for initialization
	void Start () 
    {
        isRotation = true;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (isRotation)
        {
            transform.Rotate(new Vector3(0, -90, 0) * Time.deltaTime * 0.25f);
        }

        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                isRotation = false;
                Vector2 deltaPos = Input.GetTouch(0).deltaPosition;
                float rotationY = deltaPos.x;
                transform.Rotate(0f, rotationY * -1.5f, 0f, Space.World);
            }
        }
	}
}
