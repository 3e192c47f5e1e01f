/*
 * Exception thrown by the timestamp converter for any picklist data type.
 */
using System;

namespace ObmeDor.Core.IncrementalLoad
{
  public class PicklistNotSupportedAsTimestampException : Exception
  {
  }
}
