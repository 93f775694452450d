/*
 * Positions a camera relative to a target each frame while chase is on, and eases its rotation
 * toward an angle set through RotateCam. With chase off it only turns to face the point last given
 * to LookAtThisPos. Until RotateCam is called, dir and rot keep their default values, so the
 * camera gets no trailing offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChaseCamera : MonoBehaviour
{
    public Transform target;
    public float forwardOffset = 2.0f;
    public float height = 4.0f;
    public float distance = 5.0f;
    public float angleX = 25.0f;
    public float chaseSpeed = 60.0f;
    public float rotationSpeed = 20.0f;
    public bool chase = true;
    public bool lerpPos;
    private Transform trans;
    private Quaternion rot;
    private Vector3 offset;
    private Vector3 lookAtPos;
    private Vector3 dir;

    // Use this for initialization
    void Start()
    {
        trans = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (chase)
        {
            // dir is not normalized, so the pull-back grows with its length: currDir (0,0,1) plus
            // nextDir (1,0,0) has length about 1.41, and distance 5 puts the camera about 7.07
            // back.
            offset = target.position + target.forward * forwardOffset + dir * -distance + Vector3.up * height;

            if (lerpPos)
            {
                // Lerp clamps t to 1, so at 60 fps with chaseSpeed 60 the step is 1 and the camera
                // snaps; a 0.01 s frame closes 60% of the gap.
                trans.position = Vector3.Lerp(trans.position, offset, Time.deltaTime * chaseSpeed);
            }
            else
            {
                trans.position = offset;
            }

            trans.rotation = Quaternion.Slerp(trans.rotation, rot, Time.deltaTime * rotationSpeed);
        }

        if (!chase)
        {
            trans.LookAt(lookAtPos);
        }
    }

    public void LookAtThisPos(Vector3 pos)
    {
        lookAtPos = pos;
    }

    public void RotateCam(Vector3 currDir, Vector3 nextDir)
    {
        // Aims along the sum of both directions, then forces pitch to angleX and roll to 0,
        // keeping only the yaw.
        rot = Quaternion.LookRotation(currDir + nextDir, Vector3.up);
        rot.eulerAngles = new Vector3(angleX, rot.eulerAngles.y);
        dir = currDir + nextDir;
    }

    //Camera Shake
    public void Shake(float power, float duration)
    {
        StartCoroutine(ShakeEffect(power, duration));
    }

    IEnumerator ShakeEffect(float _pow,float _dur)
    {
        float t = _dur;
        while (t > 0)
        {
            t -= Time.deltaTime;

            yield return null;
        }
    }
}
