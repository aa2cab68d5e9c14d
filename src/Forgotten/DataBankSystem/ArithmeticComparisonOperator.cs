/*
 * Lists six comparison choices: equality, inequality and four ordering relations.
 */
namespace Forgotten.DataBankSystem
{
	public enum ArithmeticComparisonOperator
	{
		Equal,
		NotEqual,
		Less,
		Greater,
		LessOrEqual,
		GreaterOrEqual
	}
}
