using UnityEngine;

/// <summary>
/// A camera flying on keyboard and mouse: WASD or the arrows move, E and Q rise and sink, shift goes
/// fast, the right mouse button looks around and the wheel zooms along the view.
/// </summary>
public class FreeCam : MonoBehaviour, IFreeCamSettings
{
	[field: SerializeField] public float MovementSpeed { get; set; } = 10f;
	[field: SerializeField] public float FastMovementSpeed { get; set; } = 100f;
	[field: SerializeField] public float FreeLookSensitivity { get; set; } = 3f;
	[field: SerializeField] public float ZoomSensitivity { get; set; } = 10f;
	[field: SerializeField] public float FastZoomSensitivity { get; set; } = 50f;

	private void Update()
	{
		var fast = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		var cam = transform;

		var move = cam.right * Input.GetAxisRaw("Horizontal") + cam.forward * Input.GetAxisRaw("Vertical");
		if (Input.GetKey(KeyCode.E)) move += cam.up;
		if (Input.GetKey(KeyCode.Q)) move -= cam.up;
		cam.position += move * ((fast ? FastMovementSpeed : MovementSpeed) * Time.deltaTime);

		if (Input.GetMouseButton(1))
		{
			var euler = cam.localEulerAngles;
			var yaw = euler.y + Input.GetAxis("Mouse X") * FreeLookSensitivity;
			var pitch = euler.x - Input.GetAxis("Mouse Y") * FreeLookSensitivity;
			cam.localEulerAngles = new Vector3(pitch, yaw, 0f);
		}

		var zoom = Input.GetAxis("Mouse ScrollWheel");
		if (zoom != 0)
		{
			cam.position += cam.forward * (zoom * (fast ? FastZoomSensitivity : ZoomSensitivity));
		}
	}
}
