using UnityEngine;

public class MoveToClickedPostion : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The mouse z is 0, and z is forced to 0 again below so the object stays on the 2D
            // plane.
            Vector2 mouseWorldPosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(mouseWorldPosition.x, mouseWorldPosition.y, 0);
        }
    }
}
