using System;
using Okta.Sdk;

namespace GarmeFen.Core.Security
{
	// Wrapper for Okta client so the secuirty service can include this in
	// its IDispoable and is usable even if we want to swap out the implementation later.
	public interface IOktaClientContext : IDisposable
	{
		/// <summary>
		/// The client owned by this context; disposing the context is how its lifetime ends.
		/// </summary>
		IOktaClient Client { get; }
	}
}
