using System.Threading.Tasks;

namespace Pelvazo.Threading;

public interface IRepeatedTaskRunner
{
    Task Start();
    /// <summary>
    /// Returns without running the task until Continue is called.
    /// </summary>
    Task StartPaused();

    void Pause();
    void Continue();
}
