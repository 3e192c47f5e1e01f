using System.Collections.Concurrent;

namespace Pelvazo.Serialization
{
	/// <summary>
	/// Hands out one shared instance per distinct string, so many equal strings read from data take
	/// the memory of one. Safe to use from several threads.
	/// </summary>
	public class StringPool
	{
		private readonly ConcurrentDictionary<string, string> _strings = new ConcurrentDictionary<string, string>();

		public string GetOrAdd(string value) => _strings.GetOrAdd(value, value);
	}

	public interface IStringPoolProvider
	{
		StringPool Get();
	}

	/// <summary>
	/// A fresh pool on every call, so strings are shared only within one use of the pool.
	/// </summary>
	public class OneTimeStringPoolProvider : IStringPoolProvider
	{
		public StringPool Get() => new StringPool();
	}
}
