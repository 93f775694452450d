namespace EVP
{
	/// <summary>
	/// Camera's orbit type settings. Use with CameraController script.
	/// </summary>
	[System.Serializable]
	public class CameraOrbitSettings
	{
		public float distance = 10.0f;

		// Mouse
		[UnityEngine.Space(5.0f)]
		public float horizontalSpeed = 5.0f;
		public float verticalSpeed = 2.5f;
		public float distanceSpeed = 10.0f;

		// Constraints
		[UnityEngine.Space(5.0f)]
		public float minVerticalAngle = -20;
		/// <summary>
		/// The minimum must stay below the maximum for the vertical range to be valid.
		/// </summary>
		public float maxVerticalAngle = 80;

		/// <summary>
		/// The same applies to the distance limits, with distance expected between them.
		/// </summary>
		public float minDistance = 5.0f;
		public float maxDistance = 50.0f;

		// Smoothness
		[UnityEngine.Space(5.0f)]
		public float orbitDamping = 4.0f;
		public float distanceDamping = 4.0f;
	}
}
