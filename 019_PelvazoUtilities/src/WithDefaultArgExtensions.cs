using System;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// The value, or when it is null what the factory gives (which may throw instead). Written from
    /// its callers (030's QueryHelper picks a time member or throws when there is none).
    /// </summary>
    public static class WithDefaultArgExtensions
    {
        public static T WithDefaultArg<T>(this T value, Func<T> defaultFactory) where T : class => value ?? defaultFactory();
    }
}
