/*
 * Base component for objects that save and load themselves; the parameterless Save and Load pass
 * in its serialized loader, an ES3SaveLoader unless reassigned.
 */
using Chinchillada.Foundation;
using Sirenix.Serialization;

namespace Forgotten
{
	public abstract class SaverComponent : ChinchilladaBehaviour, ISavable
	{
		public abstract void Save (ISaver saver);
		public abstract void Load (ILoader loader);

		public void Save ()
		{
			Save (saveLoader);
		}

		public void Load ()
		{
			Load (saveLoader);
		}

		[OdinSerialize]
		private ISaveLoader saveLoader = new ES3SaveLoader ();
	}
}
