using System;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json.Serialization;

namespace Pelvazo.Serialization
{
	/// <summary>
	/// Resolves the type names that messages and files carry (for Json.NET and BinaryFormatter alike)
	/// to the suite's own types and the plain framework types they hold: primitives, strings, dates,
	/// guids, enums, nullables, arrays and System.Collections.Generic collections of these. Any other
	/// named type is refused with a SerializationException.
	/// </summary>
	public class KnownTypeBinder : DefaultSerializationBinder
	{
		private static readonly string[] OwnNamespaces = { "Pelvazo", "GarmeFen", "ObmeDor", "GalveDor" };

		private static readonly Type[] FrameworkTypes =
		{
			typeof(object), typeof(string), typeof(decimal), typeof(DateTime), typeof(DateTimeOffset), typeof(TimeSpan), typeof(Guid), typeof(Nullable<>)
		};

		public override Type BindToType(string assemblyName, string typeName)
		{
			var type = base.BindToType(assemblyName, typeName);
			return IsKnown(type) ? type : throw new SerializationException($"Type '{typeName}' is not one the suite's messages or files hold.");
		}

		public static bool IsKnown(Type type)
		{
			if (type.IsArray)
				return IsKnown(type.GetElementType());
			if (type.IsGenericType && !type.IsGenericTypeDefinition)
				return IsKnown(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsKnown);

			return type.IsPrimitive || type.IsEnum || FrameworkTypes.Contains(type)
				|| type.Namespace == "System.Collections.Generic"
				|| OwnNamespaces.Any(ns => type.Namespace == ns || type.Namespace?.StartsWith(ns + ".") == true);
		}
	}
}
