/*
 * Passes the delay to TrailingThrottle. ShouldExecute returns true when either of its two
 * LeadingThrottleCheck calls passes, and a passing check restarts the delay window.
 */
using System;

namespace ZalroTro.Mobile.Shared.Tools
{
    public class LeadingAndTrailingThrottle : TrailingThrottle
    {
        public LeadingAndTrailingThrottle(double delayInMilliseconds)
            : base(delayInMilliseconds)
        {
        }

        public LeadingAndTrailingThrottle(TimeSpan delay)
            : base(delay)
        {
        }

        protected override bool ShouldExecute()
        {
            var result = LeadingThrottleCheck();
            result |= LeadingThrottleCheck();
            return result;
        }
    }
}
