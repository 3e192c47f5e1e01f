using System;

namespace Pelvazo.Threading
{
    /// <summary>
    /// A lock held until disposed; dispose it on the thread that took it.
    /// </summary>
    public interface ILock : IDisposable
    {
    }
}
