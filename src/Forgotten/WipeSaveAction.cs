/*
 * Event action that deletes all save data through the serialized loader.
 */
using Forgotten.EventSystem;
using Sirenix.Serialization;

namespace Forgotten
{
	public class WipeSaveAction : ActionBase
	{
		[OdinSerialize]
		private ISaveLoader saveLoader;

		public override void Execute ()
		{
			saveLoader.WipeSave ();
		}
	}
}
