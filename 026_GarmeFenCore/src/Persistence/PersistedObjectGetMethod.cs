/*
 * Class attribute naming the static lookup method that PersistedObjectReference invokes with an
 * Id.
 */
using System;

namespace GarmeFen.Core.Persistence
{
	[AttributeUsage(AttributeTargets.Class)]
	public class PersistedObjectGetMethod : Attribute
	{
		public PersistedObjectGetMethod(string getMethod)
		{
			GetMethod = getMethod;
		}

		public string GetMethod { get; set; }
	}
}
