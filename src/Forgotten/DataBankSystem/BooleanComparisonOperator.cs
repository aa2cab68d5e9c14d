/*
 * Two-member comparison set, Equal and NotEqual, with no ordering operators.
 */
namespace Forgotten.DataBankSystem
{
	public enum BooleanComparisonOperator
	{
		Equal,
		NotEqual
	}
}
