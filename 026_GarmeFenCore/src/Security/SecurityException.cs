/*
 * A localized security exception. Every constructor passes its messages or inner exception on to
 * LocalizedException. The constructors that take ResourceProperties also record the resource's Id
 * and Name in the exception's Data dictionary. ResourceId and ResourceName are write-only, so
 * handlers read those values from Data.
 */
using System;
using System.Runtime.Serialization;
using GarmeFen.Core.Resources;
using Pelvazo.Exceptions;

namespace GarmeFen.Core.Security
{
	[Serializable]
	public class SecurityException : LocalizedException
	{
		public SecurityException()
		{
		}

		public SecurityException(string logMessage, string advancedMessage)
			: base(logMessage, advancedMessage)
		{
		}

		public SecurityException(string logMessage, string advancedMessage, string simpleErrorMessage)
			: base(logMessage, advancedMessage, simpleErrorMessage)
		{
		}

		public SecurityException(string logMessage, string advancedMessage, Exception inner)
			: base(logMessage, advancedMessage, inner)
		{
		}

		/// <summary>
		/// Needed by runtime deserialization of the [Serializable] exception.
		/// </summary>
		protected SecurityException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public SecurityException(
			ResourceProperties resourceProperties,
			string logMessage, string advancedMessage)
			: base(logMessage, advancedMessage)
		{
			// resourceProperties and its Name must be non-null here, or the constructor throws
			// before the exception is complete.
			ResourceId = resourceProperties.Id;
			ResourceName = resourceProperties.Name.Value;
		}

		public SecurityException(
			ResourceProperties resourceProperties,
			string logMessage, string advancedMessage, string simpleErrorMessage)
			: base(logMessage, advancedMessage, simpleErrorMessage)
		{
			ResourceId = resourceProperties.Id;
			ResourceName = resourceProperties.Name.Value;
		}

		public SecurityException(
			ResourceProperties resourceProperties,
			string logMessage, string advancedMessage, Exception inner)
			: base(logMessage, advancedMessage, inner)
		{
			ResourceId = resourceProperties.Id;
			ResourceName = resourceProperties.Name.Value;
		}

		public Guid ResourceId
		{
			set
			{
				// Data["ResourceId"] holds the Guid, boxed, and is the only way to read this value
				// back.
				Data["ResourceId"] = value;
			}
		}

		public string ResourceName
		{
			set
			{
				Data["ResourceName"] = value;
			}
		}
	}
}
