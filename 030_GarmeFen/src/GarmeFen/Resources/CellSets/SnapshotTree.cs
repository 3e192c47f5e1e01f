namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// Names the three trees a snapshot exposes: columns, rows and row hierarchies.
    /// </summary>
    public enum SnapshotTree
    {
        Columns, Rows, RowHierarchies,
        // Named by 028's PivotTableOptionProvider (another version: the tree of data headers); appended.
        Data
    }
}
