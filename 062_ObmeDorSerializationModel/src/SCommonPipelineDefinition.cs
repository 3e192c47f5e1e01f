/*
 * Read-only list of pipeline columns that starts empty and is replaced as a whole through the
 * setter.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SCommonPipelineDefinition
    {
        public IReadOnlyList<SCommonPipelineColumn> Columns { get; set; } = new List<SCommonPipelineColumn>();
    }
}
