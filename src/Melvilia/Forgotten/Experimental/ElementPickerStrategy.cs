/*
 * Three ways of picking an element: Random, RandomNotSame or InOrder.
 */
namespace Melvilia.Forgotten.Experimental
{
	public enum ElementPickerStrategy
	{
		Random, RandomNotSame, InOrder
	}
}
