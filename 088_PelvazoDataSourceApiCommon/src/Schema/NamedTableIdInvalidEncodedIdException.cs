using System;

namespace Pelvazo.DataSource.Api.Common.Schema
{
    /// <summary>
    /// Thrown when an encoded table id does not split into exactly a schema and a table.
    /// </summary>
    public class NamedTableIdInvalidEncodedIdException : Exception
    {
        public NamedTableIdInvalidEncodedIdException()
            : base("The encoded table id is not of the form schema_@_table")
        {
        }
    }
}
