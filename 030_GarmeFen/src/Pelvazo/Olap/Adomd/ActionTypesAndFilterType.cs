using System;

namespace Pelvazo.Olap.Adomd
{
    /// <summary>
    /// Flags: values are powers of two and may be combined, e.g. Url | Html gives 3.
    /// </summary>
    [Flags]
    public enum ActionTypes
    {
        None = 0,
        Url = 1,
        Html = 2,
        Statement = 4,
        DataSet = 8,
        RowSet = 16,
        CommandLine = 32,
        Proprietary = 64,
        Report = 128,
        DrillThrough = 256,
        // Every kind (CellActionContextActionProvider asks the cube for all of a cell's actions).
        All = Url | Html | Statement | DataSet | RowSet | CommandLine | Proprietary | Report | DrillThrough
    }

    /// <summary>
    /// The ways a member search matches its text.
    /// </summary>
    public enum FilterType
    {
        StartsWith = 0,
        EndsWith = 1,
        Equals = 2,
        Contains = 3
    }
}
