/*
 * An exception type that carries no message or data of its own.
 */
using System;

namespace ObmeDor.Core.DomainModel.Validation
{
	public class ValidationException : Exception
	{
		public ValidationException()
		{

		}
	}
}
