/*
 * Scoped state override. Current is the most recently pushed state, or DefaultState when none is
 * pushed. Override pushes a state and returns a handle whose Dispose pops the top, so handles must
 * be disposed in reverse order of creation, as nested using blocks do.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using Pelvazo.Utilities;

namespace Pelvazo.Patterns {
	public class StateStack<T> {
		/// <summary>
		/// One stack shared by every thread, so overrides made on different threads interleave.
		/// </summary>
		private readonly ConcurrentStack<T> _states = new ConcurrentStack<T> ();

		public StateStack () {
		}

		public StateStack (T defaultState) {
			DefaultState = defaultState;
		}

		public T DefaultState { get; set; }

		public T Current {
			get {
				T ret;
				if (!_states.TryPeek (out ret))
					return DefaultState;
				return ret;
			}
		}

		public bool HasOverrides {
			get {
				return _states.Any ();
			}
		}

		public IDisposable Override (T newState) {
			return new StateOverride<T> (this, newState);
		}

		private class StateOverride<TOverride> : IDisposable {
			private readonly StateStack<TOverride> _stack;
			private bool _disposed;

			public StateOverride (StateStack<TOverride> stack, TOverride state) {
				_stack = stack;
				stack._states.Push (state);
			}

			/// <summary>
			/// Pops whatever is on top, not necessarily this handle's state. A second Dispose on
			/// the same handle does nothing.
			/// </summary>
			public void Dispose () {
				if (_disposed)
					return;

				TOverride oldState;
				_stack._states.TryPop (out oldState);

				oldState.IfIs<IDisposable> (d => d.Dispose ());

				_disposed = true;
			}
		}
	}
}
