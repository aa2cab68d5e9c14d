/// <summary>
/// Read-write speeds and sensitivities for free camera movement, looking and zooming.
/// </summary>
public interface IFreeCamSettings
{
	float MovementSpeed { get; set; }
	float FastMovementSpeed { get; set; }
	float FreeLookSensitivity { get; set; }
	float ZoomSensitivity { get; set; }
	float FastZoomSensitivity { get; set; }
}
