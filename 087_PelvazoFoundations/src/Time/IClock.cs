namespace Pelvazo.Time
{
    /// <summary>The current time, and waiting, behind an interface so that time can be controlled in tests.</summary>
    public interface IClock
    {
        /// <summary>The current time in UTC.</summary>
        System.DateTime UtcNow { get; }

        /// <summary>The current time in the machine's time zone.</summary>
        System.DateTime LocalTime { get; }

        /// <summary>Blocks the calling thread for the given number of milliseconds.</summary>
        void Wait(int milliseconds);
    }
}
