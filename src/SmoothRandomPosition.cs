/*
 * Makes the object drift around its starting position. When the timer runs out it picks a random
 * offset within range, scales the speed by the offset's length and schedules the next pick after
 * 1/spd seconds.
 */
using UnityEngine;

public class SmoothRandomPosition : MonoBehaviour
{
    Vector3 position;
    Vector3 offset;

    public float speed = 0.5f;
    public float range = 0.2f;
    private float mag;
    private float time;
    private float spd;

    void Start()
    {
        position = transform.position;
        spd = speed;
        time = 0.1f;
        mag = 1f;
    }
    void Update()
    {
        time -= Time.deltaTime;
        if (time <= 0f)
        {
            offset = Random.insideUnitSphere * range;
            mag = offset.magnitude;
            spd = speed * mag;
            time = 1f / spd;
        }

        transform.position = Vector3.Slerp(transform.position, position + offset, Time.deltaTime * spd);
    }
}
