using System;

namespace Pelvazo.Threading;

public interface IEvaluationContext
{
    /// <summary>
    /// Override lasts until the returned handle is disposed; use with a using block.
    /// </summary>
    IDisposable OverrideContext();
}
