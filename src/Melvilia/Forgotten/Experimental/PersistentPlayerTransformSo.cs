using UnityEngine;

namespace Melvilia.Forgotten.Experimental
{
	/// <summary>
	/// A player pose kept across scenes: body position and rotation, camera rotation and the look
	/// targets, saved and restored together.
	/// </summary>
	[CreateAssetMenu(menuName = "Scrobs/Persistent Player Transform")]
	public class PersistentPlayerTransformSo : ScriptableObject
	{
		public Vector3 Position { get; set; }
		public Quaternion PlayerRotation { get; set; }
		public Quaternion PlayerCameraRotation { get; set; }
		public Vector3 PlayerTargetForward { get; set; }
		public Vector3 CameraTargetForward { get; set; }
	}
}
