/*
 * Wraps a non-null JSON text fragment with value equality on the exact string, and has Newtonsoft
 * handle it through RawJsonConverter.
 */
using System;

namespace Pelvazo.Serialization
{
	[Newtonsoft.Json.JsonConverter (typeof (RawJsonConverter))]
	public class RawJson
	{
		public string Value
		{
			get;
		}

		public RawJson(string value)
		{
			this.Value = value ?? throw new ArgumentNullException(nameof(value));
		}

		public override bool Equals (object obj)
		{
			return (obj is RawJson json) && json.Value == this.Value;
		}

		public override int GetHashCode ()
		{
			return this.Value.GetHashCode ();
		}
	}
}
