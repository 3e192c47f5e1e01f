using System;

namespace Pelvazo.Threading;

/// <summary>
/// Passed by ref so the wrapper can replace the queued action, for example wrapping it.
/// </summary>
public delegate void QueueUserWorkCustomWrapper(ref Action workItem);
