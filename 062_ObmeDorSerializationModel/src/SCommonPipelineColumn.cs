/*
 * Column of a common pipeline definition, with the same fields as SCdmColumn: Guid id, optional
 * localizable name and description, data type and optional flag.
 */
using System;

namespace ObmeDor.SerializationModel
{
    public class SCommonPipelineColumn
    {
        public Guid Id { get; set; }

        public SLocalizableString? Name { get; set; }

        public SLocalizableString? Description { get; set; }

        public SDataType DataType { get; set; }

        public bool Optional { get; set; }
    }
}
