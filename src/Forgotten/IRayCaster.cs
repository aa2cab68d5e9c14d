/*
 * Returns a T for a ray, narrowed by params filter predicates, plus gizmo drawing.
 */
using System;

using UnityEngine;

namespace Forgotten
{
	public interface IRayCaster
	{
		T GetNearest<T>(Vector3 origin, Vector3 direction, RaycastSettings settings, params Func<T, bool>[] filters);
		void DrawGizmos();
	}
}
