/*
 * Thrown when a variable-length data type is built with a non-positive length.
 */
using System;

namespace ObmeDor.SqlGraph.DataTypes
{
  [Serializable]
  public class DataTypeInvalidLengthException : Exception
  {
    public DataTypeInvalidLengthException(string message) : base(message)
    {
    }
  }
}
