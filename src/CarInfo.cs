using UnityEngine;

/// <summary>
/// One car's preset: its model, wheels and driving values, loaded from Resources.
/// </summary>
public class CarInfo : ScriptableObject
{
    public GameObject carBody;
    public GameObject wheelPrefab;
    public float acceleration;
    public float topSpeed;
    public float grip;
    public float steerAngle;
    public Drivetrain drivetrain;
}
