using System;
using Okta.Sdk;

namespace GarmeFen.Core.Security
{
	// Wrapper for Okta client so the secuirty service can include this in
	// its IDispoable and is usable even if we want to swap out the implementation later.
	public interface IOktaClientRef : IDisposable
	{
		/// <summary>
		/// Shared client whose lifetime is governed by the reference count below, not only by
		/// Dispose.
		/// </summary>
		IOktaClient Client { get; }

		/// <summary>
		/// Each holder must pair this with one DecrementReference call when it is done.
		/// </summary>
		void IncrementReference();
		// Decrements the reference counter and returns the current reference counter value.
		int DecrementReference();
	}
}
