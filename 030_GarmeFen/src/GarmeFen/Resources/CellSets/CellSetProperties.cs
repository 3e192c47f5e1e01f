using System;

namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// The extended resource properties of a cellset resource (kept with its ResourceProperties, so
    /// listings know it without loading the resource): whether it shows its chart, its pivot table,
    /// or both. Written from its callers (CellSetResource, 028's analysis views and attachments);
    /// a new one shows the pivot table only.
    /// </summary>
    [Serializable]
    public class CellSetProperties
    {
        public bool DisplayChart { get; set; }

        public bool DisplayPivotTable { get; set; } = true;
    }
}
