/*
 * Holds one process-wide fake injector, starting as a null injector, and Construct and
 * ForStatePocket both go to whichever injector is current.
 */
using System;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Modules;

public static class FakeInjection {
	private static IFakeInjector _instance = new NullFakeInjector();

	public static void SetInstance(IFakeInjector instance) {
		_instance = instance ?? throw new ArgumentNullException(nameof(instance));
	}

	public static IFakeConstructor Construct => _instance.Construct();

	public static IFakeConstructor ForStatePocket(string statePocketKey) {
		return _instance.LocateInStatePocket(statePocketKey);
	}

	/// <summary>
	/// Each handle restores the injector it replaced, so nested overrides unwind correctly only
	/// when disposed in reverse order.
	/// </summary>
	public static IDisposable Override(IFakeInjector other) {
		IFakeInjector previous = _instance;
		_instance = other;

		return Disposable.Create(() => {
			_instance = previous;
		});
	}
}
