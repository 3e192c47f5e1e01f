/*
 * Seven serialized system-parameter data types, whereas the model's data-type visitor has eight,
 * with separate integer and long kinds.
 */
using System;
using System.Xml.Serialization;

namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
    public enum MSystemParameterDataType
    {
        Boolean,
        Date,
        DateTime,
        Integer,
        Numeric,
        Binary,
        String
    }
}
