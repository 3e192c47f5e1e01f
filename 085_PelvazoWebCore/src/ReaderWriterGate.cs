using System.Threading;

namespace Pelvazo.Web.Core;

/// <summary>A readers/writer gate without thread affinity, since an async action may end on another thread (LockAttribute and 028's view-state locks).</summary>
public class ReaderWriterGate
{
    private int _readers;
    private bool _writer;

    public void Enter(bool write)
    {
        lock (this)
        {
            while (_writer || (write && _readers > 0))
                Monitor.Wait(this);
            if (write) _writer = true;
            else _readers++;
        }
    }

    public void Exit(bool write)
    {
        lock (this)
        {
            if (write) _writer = false;
            else _readers--;
            Monitor.PulseAll(this);
        }
    }
}
