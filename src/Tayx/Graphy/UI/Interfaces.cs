/*
 * Contracts for UI modules whose state or screen position the manager can change.
 */
namespace Tayx.Graphy.UI
{
  public interface IModifiableState
  {
    void SetState(GraphyManager.ModuleState newState, bool silentUpdate);
  }
  
  public interface IMovable
  {
    void SetPosition(GraphyManager.ModulePosition newModulePosition);
  }
}
