/*
 * Both entry points hand back one shared constructor whose With overloads, taking one to thirteen
 * typed arguments, never invoke the action. Code that asks this injector for dependencies
 * therefore skips its work without any error.
 */
using System;

namespace GarmeFen.Portal.Modules;

/// <summary>
/// The fake injector before the portal's container is set up (FakeInjection's default): there is nothing to build
/// dependencies from, so the constructors it gives run no action.
/// </summary>
public class NullFakeInjector : IFakeInjector
{
    /// <summary>
    /// Both methods return the same instance; the state pocket key is never read.
    /// </summary>
    public IFakeConstructor Construct() => NullFakeConstructor.Instance;

    public IFakeConstructor LocateInStatePocket(string statePocketKey) => NullFakeConstructor.Instance;

    private sealed class NullFakeConstructor : IFakeConstructor
    {
        /// <summary>
        /// The instance holds no state, so a single one serves every caller.
        /// </summary>
        public static readonly NullFakeConstructor Instance = new();

        /// <summary>
        /// Every overload returns without touching the action, so a null action passes too.
        /// </summary>
        public void With<T1>(Action<T1> action) { }
        public void With<T1, T2>(Action<T1, T2> action) { }
        public void With<T1, T2, T3>(Action<T1, T2, T3> action) { }
        public void With<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action) { }
        public void With<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action) { }
        public void With<T1, T2, T3, T4, T5, T6>(Action<T1, T2, T3, T4, T5, T6> action) { }
        public void With<T1, T2, T3, T4, T5, T6, T7>(Action<T1, T2, T3, T4, T5, T6, T7> action) { }
        public void With<T1, T2, T3, T4, T5, T6, T7, T8>(Action<T1, T2, T3, T4, T5, T6, T7, T8> action) { }
        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9> action) { }
        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> action) { }
        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> action) { }
        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12> action) { }
        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> action) { }
    }
}
