/*
 * Stored state of a template: its table name and required columns, both optional.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SLastKnownTemplateReferenceState
    {
        public string? TableName { get; set; }

        public IList<SCdmColumn>? RequiredColumns { get; set; }
    }
}
