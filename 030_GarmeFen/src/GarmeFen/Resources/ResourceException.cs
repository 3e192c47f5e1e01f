/*
 * An exception for resources that passes every constructor straight to LocalizedException, which
 * takes a log message, an advanced error message, an optional simple error message and an optional
 * inner exception.
 */
using System;
using System.Runtime.Serialization;
using Pelvazo.Exceptions;

namespace GarmeFen.Resources
{
  [Serializable]
  public class ResourceException : LocalizedException
  {
    public ResourceException()
    : base()
    {
    }

    public ResourceException(string logMessage, string advancedErrorMessage)
      : base(logMessage, advancedErrorMessage)
    {
    }

    public ResourceException(string logMessage, string advancedErrorMessage, string simpleErrorMessage)
      : base(logMessage, advancedErrorMessage, simpleErrorMessage)
    {
    }

    public ResourceException(string logMessage, string advancedErrorMessage, Exception exception)
      : base(logMessage, advancedErrorMessage, exception)
    {
    }

    public ResourceException(string logMessage, string advancedErrorMessage, string simpleErrorMessage, Exception exception)
      : base(logMessage, advancedErrorMessage, simpleErrorMessage, exception)
    {
    }

    /// <summary>
    /// This serialization constructor pairs with [Serializable] and is used when an instance is
    /// deserialized.
    /// </summary>
    protected ResourceException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
