/*
 * Retry helpers. To calls a predicate up to attemptCount times and reports whether any call
 * succeeded. ToGenerate returns the first generated value that passes the validator, or throws
 * TooManyAttemptsException; a count of zero makes it throw at once.
 */
using System;

namespace Forgotten.Saving
{
	public static class Attempt
	{
		public const int DefaultAttemptCount = 10;
		public static bool To (Func<bool> attemptActor, int attemptCount = DefaultAttemptCount)
		{
			for (var i = 0; i < attemptCount; i++)
				if (attemptActor.Invoke ())
					return true;

			return false;
		}

		public static T ToGenerate<T> (Func<T> generator, Func<T, bool> validator, int attemptCount = DefaultAttemptCount)
		{
			for (var i = 0; i < attemptCount; i++)
			{
				var generated = generator.Invoke ();
				if (validator.Invoke (generated))
					return generated;
			}

			throw new TooManyAttemptsException ();
		}
	}

	public class TooManyAttemptsException : Exception
	{
	}
}
