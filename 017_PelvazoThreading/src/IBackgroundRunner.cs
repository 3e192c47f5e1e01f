namespace Pelvazo.Threading;

public interface IBackgroundRunner
{
    /// <summary>
    /// Fire-and-forget; the caller gets no task. Flag chooses whether ambient execution context
    /// flows.
    /// </summary>
    void Run<TAction, TConfig>(TConfig config, bool maintainExecutionContext = false) where TAction : class, IBackgroundAction<TConfig>;
}
