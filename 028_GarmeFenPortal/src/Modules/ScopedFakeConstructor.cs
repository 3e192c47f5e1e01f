/*
 * Resolves the types named by its generic arguments from one lifetime scope and passes them to a
 * callback, with overloads for one to thirteen arguments. Arguments are resolved left to right, T1
 * first, because C# evaluates call arguments in order. If any resolve throws, the action is never
 * called. The resolved objects belong to the scope, so their lifetime follows the scope.
 */
using System;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{
    public class ScopedFakeConstructor : IFakeConstructor
    {
        /// <summary>
        /// The scope captured at construction; every With call resolves from it, so the results
        /// follow its registrations and lifetimes.
        /// </summary>
        private readonly ILifetimeScope _scope;

        public ScopedFakeConstructor(ILifetimeScope scope)
        {
            _scope = scope;
        }

        /// <summary>
        /// Calls the action once, synchronously, and returns nothing. Exceptions from Resolve or
        /// from the action reach the caller.
        /// </summary>
        public void With<T1>(Action<T1> action)
        {
            action(_scope.Resolve<T1>());
        }

        public void With<T1, T2>(Action<T1, T2> action)
        {
            // Each type argument gets its own Resolve call, so With<A, A> resolves A twice.
            // Whether both calls return the same object depends on how A is registered.
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>());
        }

        public void With<T1, T2, T3>(Action<T1, T2, T3> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>());
        }

        public void With<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>());
        }

        public void With<T1, T2, T3, T4, T5>(Action<T1, T2, T3, T4, T5> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>(), _scope.Resolve<T5>());
        }

        public void With<T1, T2, T3, T4, T5, T6>(Action<T1, T2, T3, T4, T5, T6> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>(), _scope.Resolve<T5>(), _scope.Resolve<T6>());
        }

        public void With<T1, T2, T3, T4, T5, T6, T7>(Action<T1, T2, T3, T4, T5, T6, T7> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>(), _scope.Resolve<T5>(), _scope.Resolve<T6>(), _scope.Resolve<T7>());
        }

        public void With<T1, T2, T3, T4, T5, T6, T7, T8>(Action<T1, T2, T3, T4, T5, T6, T7, T8> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>(), _scope.Resolve<T5>(), _scope.Resolve<T6>(), _scope.Resolve<T7>(), _scope.Resolve<T8>());
        }

        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>(), _scope.Resolve<T5>(), _scope.Resolve<T6>(), _scope.Resolve<T7>(), _scope.Resolve<T8>(), _scope.Resolve<T9>());
        }

        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>(), _scope.Resolve<T5>(), _scope.Resolve<T6>(), _scope.Resolve<T7>(), _scope.Resolve<T8>(), _scope.Resolve<T9>(), _scope.Resolve<T10>());
        }

        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>(), _scope.Resolve<T5>(), _scope.Resolve<T6>(), _scope.Resolve<T7>(), _scope.Resolve<T8>(), _scope.Resolve<T9>(), _scope.Resolve<T10>(), _scope.Resolve<T11>());
        }

        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12> action)
        {
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>(), _scope.Resolve<T5>(), _scope.Resolve<T6>(), _scope.Resolve<T7>(), _scope.Resolve<T8>(), _scope.Resolve<T9>(), _scope.Resolve<T10>(), _scope.Resolve<T11>(), _scope.Resolve<T12>());
        }

        public void With<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13>(Action<T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, T13> action)
        {
            // The largest overload: thirteen resolves, then one call. A callback needing more
            // services has no overload here.
            action(_scope.Resolve<T1>(), _scope.Resolve<T2>(), _scope.Resolve<T3>(), _scope.Resolve<T4>(), _scope.Resolve<T5>(), _scope.Resolve<T6>(), _scope.Resolve<T7>(), _scope.Resolve<T8>(), _scope.Resolve<T9>(), _scope.Resolve<T10>(), _scope.Resolve<T11>(), _scope.Resolve<T12>(), _scope.Resolve<T13>());
        }
    }
}
