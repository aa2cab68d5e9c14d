/*
 * Empty asset type whose instances serve as keys for SaveDatabase lookups.
 */
using Sirenix.OdinInspector;

namespace Forgotten
{
	public class SaveKey : SerializedScriptableObject
	{
	}
}
