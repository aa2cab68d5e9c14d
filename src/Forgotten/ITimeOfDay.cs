/*
 * Settable hour, minute and second, comparable with other ITimeOfDay instances.
 */
using System;

namespace Forgotten
{
	public interface ITimeOfDay : IComparable<ITimeOfDay>
	{
		int Hour { get; set; }
		int Minute { get; set; }
		int Second { get; set; }
	}
}
