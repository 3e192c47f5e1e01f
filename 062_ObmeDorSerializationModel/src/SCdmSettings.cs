/*
 * Optional template reference plus its column mappings, where the mappings start as an empty list.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SCdmSettings
    {
        public STemplateReference? Template { get; set; }

        public IList<SCdmColumnMapping> ColumnMappings { get; set; } = new List<SCdmColumnMapping>();
    }
}
