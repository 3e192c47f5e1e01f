/*
 * Raised by SourceValueConverter when a transfer source value has none of its typed fields set.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    using System;
  
    public class NullSourceValueTypeException : Exception
    {
        public NullSourceValueTypeException()
            : base("No source value type was specified")
        {
        }
    }
}
