/*
 * A single IStartable instance whose Start disables TaskCompletionSource reuse in the Dasync
 * collections library.
 */
using Autofac.AttributeExtensions;
using Dasync.Collections.Internals;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Async;

[SingleInstance(As = new[] { typeof(IStartable) })]
public class AsyncEnumerableSetup : IStartable
{
	public void Start() => TaskCompletionSource.DisableTaskCompletionSourceReUse();
}
