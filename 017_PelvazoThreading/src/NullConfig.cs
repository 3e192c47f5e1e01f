/*
 * A single empty config object, plus an extension that runs actions needing no settings on
 * IBackgroundRunner without passing one.
 */
using System.Runtime.CompilerServices;

namespace Pelvazo.Threading;

public class NullConfig {
    /// <summary>
    /// The private constructor keeps Instance the only NullConfig.
    /// </summary>
    private NullConfig(){}
    public static readonly NullConfig Instance = new NullConfig();
}

public static class NullConfigExtensions {
    public static void Run<TAction>(this IBackgroundRunner backgroundRunner, bool maintainExecutionContext = false) where TAction : class, IBackgroundAction<NullConfig> {
        backgroundRunner.Run<TAction, NullConfig>(NullConfig.Instance, maintainExecutionContext);
    }
}
