using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Pelvazo.Serialization
{
	/// <summary>
	/// Utility class for serializing/deserializing binary files.
	/// </summary>
	public static class BinarySerialization
	{
		/// <summary>
		/// Clone an object via the binary serializer and deserializer.
		/// This will not clone non-serializable properties.
		/// </summary>
		public static T BinaryClone<T> (this T toClone) where T : class
		{
		    if (toClone is null) return default;
		    var formatter = new BinaryFormatter();
		    using (var stream = new MemoryStream())
		    {
		        formatter.Serialize (stream, toClone);
		        stream.Position = 0;
		        return (T) formatter.Deserialize (stream);
		    }
		}

		public static byte[] BinarySerialize<T>(this T obj) where T : class
		{
		    var formatter = new BinaryFormatter();
		    using (var stream = new MemoryStream())
		    {
		        formatter.Serialize (stream, obj);
		        stream.Position = 0;
		        return stream.ToArray();
		    }

		}

		public static T BinaryDeserialize<T>(this byte[] obj) where T : class
		{
		    var formatter = new BinaryFormatter { Binder = new KnownTypeBinder() };
		    using (var stream = new MemoryStream (obj))
		    {
		        return (T) formatter.Deserialize (stream);
		    }
		}
	}
}
