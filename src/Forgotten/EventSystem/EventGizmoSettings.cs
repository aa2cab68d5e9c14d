/*
 * Asset holding the colors used to draw condition and action gizmos, together with a gizmo display
 * mode that defaults to ShowAlways. It can be created from the Scrobs asset menu.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[CreateAssetMenu(menuName = "Scrobs/Event Gizmo settings")]
	public class EventGizmoSettings : SerializedScriptableObject
	{
		[SerializeField] private Color conditionColor;
		[SerializeField] private Color actionColor;
		[SerializeField] private GizmosMode mode = GizmosMode.ShowAlways;
		public Color ConditionColor => conditionColor;
		public Color ActionColor => actionColor;
		
		public GizmosMode Mode => mode;
		
	}
}
