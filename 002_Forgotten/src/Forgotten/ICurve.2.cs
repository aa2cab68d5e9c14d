namespace Forgotten
{

	/// <summary>
	/// Maps an input in the 0 to 1 range to a sampled value.
	/// </summary>
	public interface ICurve
	{

		// samples the curve for a given value. Must be between 0 and 1.
		// important to limit value to range 0 to 1
		float Sample(float value);

	}

}
