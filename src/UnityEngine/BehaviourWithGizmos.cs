/*
 * Base for behaviours whose DrawGizmos is called from one of Unity's two gizmo callbacks, picked
 * by gizmoMode; any other mode draws nothing.
 */
namespace UnityEngine
{
	public abstract class BehaviourWithGizmos : Chinchillada.Foundation.ChinchilladaBehaviour
	{
		protected const string DebugGroup = "Debug";

		[SerializeField]
		private GizmosMode gizmoMode;

		private void OnDrawGizmos()
		{
			if ( gizmoMode == GizmosMode.ShowAlways )
			{
				DrawGizmos();
			}
		}

		private void OnDrawGizmosSelected()
		{
			if ( gizmoMode == GizmosMode.ShowWhenSelected )
			{
				DrawGizmos();
			}
		}

		protected abstract void DrawGizmos();
	}
}
