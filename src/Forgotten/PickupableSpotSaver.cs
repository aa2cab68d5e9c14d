using System.Collections.Generic;
using Chinchillada.Foundation;
using Forgotten.Saving;
using UnityEngine;

namespace Forgotten
{
	/// <summary>
	/// Saves, for each keyed put-down spot in the scene, the key of the keyed pickupable resting on
	/// it; loading puts each saved pickupable back on its spot as the scene starts.
	/// </summary>
	public class PickupableSpotSaver : SaverComponent
	{
		[SerializeField]
		private SaveDatabase database;
		[SerializeField]
		[FindComponent (SearchStrategy.InScene)]
		private List<PutDownSpotSaver> spots;
		[SerializeField]
		[FindComponent (SearchStrategy.InScene)]
		private List<PickupableSaver> pickupables;

		public override void Save (ISaver saver)
		{
			foreach (var spot in spots)
			{
				// An empty spot, or one holding an unkeyed item, saves itself as empty, over an earlier save.
				var pickupable = pickupables.Find (candidate => candidate.Target == spot.Target.Content);
				if (spot.Target.IsOccupied && pickupable != null)
					database.Save (saver, spot.Key, pickupable.Key);
				else
					database.Save<string> (saver, spot.Key, null);
			}
		}

		public override void Load (ILoader loader)
		{
			foreach (var spot in spots)
			{
				// A spot saved empty, or never saved, keeps what the scene put on it.
				if (!database.TryLoad (loader, spot.Key, out var key))
					continue;

				var pickupable = pickupables.Find (candidate => candidate.Key == key);
				pickupable.Target.PutDown (spot.Target, null, true);
			}
		}
	}
}
