using System;
using System.Threading;

namespace Torvarel.VpnShield.Common.Utility
{
    /// <summary>
    /// Runs an action until it asks for no further attempt or the attempts are used up.
    /// </summary>
    public class RetryHelper
    {
        private readonly int _delay;

        /// <param name="numberOfAttempts">How many times the action may run.</param>
        /// <param name="delay">Pause in milliseconds between attempts; zero or less means none.</param>
        public RetryHelper(int numberOfAttempts, int delay)
        {
            NumberOfAttempts = numberOfAttempts;
            _delay = delay;
        }

        public int NumberOfAttempts { get; private set; }

        /// <summary>
        /// The action gets the attempt number, starting at 1, and returns true to be tried again.
        /// </summary>
        public void TryDoIt(Func<int, bool> action)
        {
            for (var attempt = 1; attempt <= NumberOfAttempts; attempt++)
            {
                if (!action(attempt))
                {
                    return;
                }

                if (_delay > 0 && attempt < NumberOfAttempts)
                {
                    Thread.Sleep(_delay);
                }
            }
        }
    }
}
