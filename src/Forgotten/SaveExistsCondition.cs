/*
 * Event condition satisfied when the serialized save loader reports that a save exists.
 */
using Forgotten.EventSystem;
using Sirenix.Serialization;

namespace Forgotten
{
	public class SaveExistsCondition : ConditionBase
	{
		[OdinSerialize]
		private ISaveLoader saveLoader;

		public override bool IsSatisfied () => saveLoader.SaveExists ();
	}
}
