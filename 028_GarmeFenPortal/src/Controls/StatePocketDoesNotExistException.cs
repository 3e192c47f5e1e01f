/*
 * Exception raised when a state pocket's dictionary is missing from the session, with the usual
 * constructors including the one used for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace GarmeFen.Portal.Controls
{
	[Serializable]
	public class StatePocketDoesNotExistException : Exception
	{
		public StatePocketDoesNotExistException() { }
		public StatePocketDoesNotExistException(string message) : base(message) { }
		public StatePocketDoesNotExistException(string message, Exception inner) : base(message, inner) { }
		protected StatePocketDoesNotExistException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
}
