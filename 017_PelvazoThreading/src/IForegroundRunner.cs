using System.Threading.Tasks;

namespace Pelvazo.Threading;

public interface IForegroundRunner
{
    /// <summary>
    /// Unlike the background runner, returns the task so callers can await completion.
    /// </summary>
    Task Run<TAction, TConfig>(TConfig config) where TAction : class, IBackgroundAction<TConfig>;
}
