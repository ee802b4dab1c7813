// Stand-in for the UnbiasedTime plugin: the machine's clock, plus an offset the host can move to try
// timers without waiting.
using System;

public class UnbiasedTime
{
    public static readonly UnbiasedTime Instance = new UnbiasedTime();

    // Added to the machine's clock.
    public static TimeSpan offset = TimeSpan.Zero;

    public DateTime Now()
    {
        return DateTime.Now + offset;
    }
}
