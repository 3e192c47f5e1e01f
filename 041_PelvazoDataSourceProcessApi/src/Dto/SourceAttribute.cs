/*
 * One analytics attribute on a column: its display type, an enabled flag, extra key columns, and a
 * name column with an OrderByName flag.
 */
using System.Collections.Generic;

namespace Pelvazo.DataSourceProcess.Api.Dto
{
    public class SourceAttribute
    {
        public string ColumnName { get; set; }
        public SourceAttributeDisplayType DisplayType { get; set; }
        public bool Enabled { get; set; }
        public IReadOnlyList<string> AdditionalKeyColumns { get; set; }
        public string NameColumn { get; set; }
        public bool OrderByName { get; set; }
    }
}
