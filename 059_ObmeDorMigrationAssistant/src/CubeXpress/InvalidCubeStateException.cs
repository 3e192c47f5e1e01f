/*
 * Signals a CubeXpress database lacking an expected part, optionally wrapping an inner cause.
 */
using System;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
	public class InvalidCubeStateException : Exception
	{
		public InvalidCubeStateException(string message) : base(message)
		{
		}

		public InvalidCubeStateException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
