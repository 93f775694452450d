/*
 * Orbits this object around the world origin about the vertical axis while the left mouse button
 * is held and the pointer is not over a UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RotateCamera : MonoBehaviour
{
    public float speed;
    public bool freeze;
    Transform trans;
    float angle;
    void Start()
    {
        trans = GetComponent<Transform>();
    }
     void Update()
    {
        if (freeze == false)
            OrbitCamera();
    }
    void OrbitCamera()
    {
        if (Input.GetMouseButton(0) && EventSystem.current.IsPointerOverGameObject() == false)
        {
            angle += Input.GetAxis("Mouse X") * speed;
            trans.RotateAround(Vector3.zero, Vector3.up, angle);
            angle = 0;
        }
    }
}
