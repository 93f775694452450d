namespace EVP
{

	/// <summary>
	/// Camera's smooth follow type settings. Use with CameraController script.
	/// </summary>
	[System.Serializable]
	public class CameraSmoothFollowSettings
	{
		/// <summary>
		/// Serialized data, so values saved on a component override these defaults, which apply
		/// only to new instances.
		/// </summary>
		public float distance = 10.0f;
		public float height = 5.0f;
		public float viewHeightRatio = 0.5f;

		// Smoothness
		[UnityEngine.Space(5.0f)]
		public float heightDamping = 2.0f;
		public float rotationDamping = 3.0f;

		// Follow
		[UnityEngine.Space(5.0f)]
		public bool followVelocity = true;
		public float velocityDamping = 5.0f;
	}
}
