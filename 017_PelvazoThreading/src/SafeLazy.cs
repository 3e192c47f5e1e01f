using System;

namespace Pelvazo.Threading
{
	/// <summary>
	/// A thread-safe lazy value (built once, by one thread) that, unlike Lazy&lt;T&gt;, does not keep a
	/// failure: when the factory throws, the next read tries again.
	/// </summary>
	public sealed class SafeLazy<T>
	{
		private readonly object _lock = new object();
		private Func<T>? _factory;
		private T _value = default!;
		private volatile bool _created;

		public SafeLazy(Func<T> factory)
		{
			_factory = factory ?? throw new ArgumentNullException(nameof(factory));
		}

		public bool IsValueCreated => _created;

		public T Value
		{
			get
			{
				if (!_created)
				{
					lock (_lock)
					{
						if (!_created)
						{
							_value = _factory!();
							_factory = null;
							_created = true;
						}
					}
				}

				return _value;
			}
		}
	}
}
