using System;
using Serilog;

namespace GarmeFen.Portal.Helpers.Logging;

public interface ISwitchingLogger
{
    /// <summary>
    /// Switch the logger used by this instance to the logger returned by
    /// <paramref name="createNewLogger"/>.
    /// </summary>
    void Switch(Func<ILogger> createNewLogger);
}
