/*
 * Turns a small set of value types into a pair of strings, the runtime type's assembly-qualified
 * name and a text form of the value, and reads the pair back. Create accepts strings, int, uint,
 * LocalDate, DateTime and enums, and rejects anything else. ParseObjects picks a parser by
 * matching the stored type name, hands enums to SerializableEnum, and wraps every failure in
 * InvalidOperationException.
 */
using NodaTime;
using NodaTime.Extensions;
using System;
using System.Reactive.Linq;

namespace ObmeDor.UI.Helper
{
	public record SerializableSafeData(string AssemblyQualifiedName, string Data)
	{
		public static SerializableSafeData Create(object data)
		{
			var type = data.GetType().AssemblyQualifiedName;
			// Dates are written in UTC with millisecond precision, so any ticks below a
			// millisecond are lost. A LocalDate becomes midnight of an unspecified kind, which
			// ToUniversalTime treats as local time before shifting it.
			var input = data switch
			{
				string s => s,
				int i => i.ToString(),
				uint i => i.ToString(),
				LocalDate l => l.ToDateTimeUnspecified().ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'"),
				DateTime l => l.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'"),
				Enum i => i.ToString(),
				_ => throw new ArgumentOutOfRangeException(nameof(data), data, null),
			};
			return new SerializableSafeData(type, input);
		}

		public object? ParseObjects()
		{
			try
			{
				var type = Type.GetType(AssemblyQualifiedName);
				if (type == typeof(string))
					return Data;

				if (type == typeof(int))
					return int.Parse(Data);

				if (type == typeof(uint))
					return uint.Parse(Data);

				if (type == typeof(LocalDate))
					return DateTime.Parse(Data).ToLocalDateTime().Date;

				if (type == typeof(DateTime))
					return DateTime.Parse(Data).ToUniversalTime();

				// Enum types are recognised by their base type, since the stored name is the
				// concrete enum's.
				if (type == typeof(Enum) || type.BaseType == typeof(Enum))
				{
					return new SerializableEnum(this.AssemblyQualifiedName, this.Data).Parse();
				}

				throw new ArgumentOutOfRangeException(nameof(type));
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException($"Error attempting to parse object type: {AssemblyQualifiedName}", ex);
			}
		}
	}
}
