namespace Melvilia.Forgotten.EventSystem
{
	/// <summary>
	/// A game event that lives as a component in the scene.
	/// </summary>
	public interface IGameEventComponent
	{
	}
}
