/*
 * Serializable exception that carries only a message and an optional inner exception, offered
 * through the usual constructor set.
 */
#nullable enable
using System;
using System.Runtime.Serialization;

namespace ObmeDor.Core.Relational;

[Serializable]
public class DateTimeIsNotWholeDayException : Exception
{
	public DateTimeIsNotWholeDayException() { }
	public DateTimeIsNotWholeDayException(string message) : base(message) { }
	public DateTimeIsNotWholeDayException(string message, Exception innerException) : base(message, innerException) { }

	/// <summary>
	/// Restores the exception from serialized data, as the [Serializable] pattern requires.
	/// </summary>
	protected DateTimeIsNotWholeDayException(SerializationInfo info,
	                                         StreamingContext context) : base(info, context)
	{
	}
}
