/*
 * Column definition with a Guid id, an optional localizable name and description, a data type and
 * an optional flag.
 */
using System;

namespace ObmeDor.SerializationModel
{
    public class SCdmColumn
    {
        public Guid Id { get; set; }

        public SLocalizableString? Name { get; set; }

        public SLocalizableString? Description { get; set; }

        public SDataType DataType { get; set; }

        public bool Optional { get; set; }
    }
}
