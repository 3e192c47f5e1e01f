/*
 * Runs a caller's action with between one and thirteen typed arguments, supplied by the
 * implementation. Each With overload takes an Action whose type parameters name the values wanted,
 * so thirteen values is the most one call can request and larger needs must be split across calls.
 * Instances come from the fake injector, either for plain construction or for a state pocket.
 * Every action parameter is marked InstantHandle.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Portal.Controls;

namespace GarmeFen.Portal.Modules
{
    public interface IFakeConstructor
    {
        /// <summary>
        /// C# cannot infer T1 from an implicitly typed lambda, so callers either write
        /// With&lt;T&gt;(x =&gt; ...) or declare the lambda parameter types.
        /// </summary>
        void With<T1>([InstantHandle] Action<T1> action);
        void With<T1, T2>([InstantHandle] Action<T1, T2> action);
        void With<T1, T2, T3>([InstantHandle] Action<T1, T2, T3> action);
        void With<T1, T2, T3, T4>([InstantHandle] Action<T1, T2, T3, T4> action);
        void With<T1, T2, T3, T4, T5>([InstantHandle] Action<T1, T2, T3, T4, T5> action);
        void With<T1, T2, T3, T4, T5, T6>([InstantHandle] Action<T1, T2, T3, T4, T5, T6> action);
        void With<T1, T2, T3, T4, T5, T6, T7>([InstantHandle] Action<T1, T2, T3, T4, T5, T6, T7> action);
        void With<T1, T2, T3, T4, T5, T6, T7, T8>([InstantHandle] Action<T1, T2, T3, T4, T5, T6, T7, T8> action);
        void With<T1, T2, T3, T4, T5, T6, T7, T8, T9>([InstantHandle] Action<T1, T2, T3, T4, T5, T6, T7, T8, T9> action);
        void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>([InstantHandle] Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> action);
        void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>([InstantHandle] Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> action);
        void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12>([InstantHandle] Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12> action);
        void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>([InstantHandle] Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> action);
    }
}
