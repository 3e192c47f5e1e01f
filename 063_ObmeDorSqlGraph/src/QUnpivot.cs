namespace ObmeDor.SqlGraph;

/// <summary>
/// Turns columns into rows: for every pivot key value one row, holding that value in the pivot column
/// and, in each measure column, the input column given for the key (NULL where none is given). The
/// result is a source of its own, referred to by <see cref="Alias"/>.
/// </summary>
public class QUnpivot : ISelectSource
{
    private readonly List<QColumn> _measureColumns = new List<QColumn>();
    private readonly List<QLiteral> _pivotKeyValues = new List<QLiteral>();
    private readonly Dictionary<QLiteral, Dictionary<QColumn, QColumn>> _inColumns = new Dictionary<QLiteral, Dictionary<QColumn, QColumn>>();

    public QUnpivot(QColumn pivotColumn, string alias = "Unpivot")
    {
        PivotColumn = pivotColumn;
        Alias = alias;
    }

    public QColumn PivotColumn { get; }

    public string Alias { get; }

    public IReadOnlyList<QColumn> MeasureColumns => _measureColumns;

    public IReadOnlyList<QLiteral> PivotKeyValues => _pivotKeyValues;

    /// <summary>
    /// The measure columns as the select list takes them from the unpivot.
    /// </summary>
    public IEnumerable<QColumn> MeasureColumnsForSelect => _measureColumns.Select(c => c with { Table = this });

    /// <summary>
    /// The pivot column as the select list takes it from the unpivot; null without a pivot column.
    /// </summary>
    public QColumn PivotColumnForSelect => PivotColumn == null ? null : PivotColumn with { Table = this };

    public bool RequiresBrackets => false;

    /// <summary>
    /// Puts the input column into the measure column of the pivot key value's row. Keys and measures
    /// are told apart by instance, and keep the order they were first added in.
    /// </summary>
    public void Add(QColumn inColumn, QLiteral pivotKeyValue, QColumn measureColumn)
    {
        if (!_measureColumns.Contains(measureColumn, ReferenceComparer<QColumn>.Instance))
        {
            _measureColumns.Add(measureColumn);
        }

        if (!_inColumns.TryGetValue(pivotKeyValue, out var inColumnsByMeasureColumn))
        {
            _pivotKeyValues.Add(pivotKeyValue);
            inColumnsByMeasureColumn = new Dictionary<QColumn, QColumn>(ReferenceComparer<QColumn>.Instance);
            _inColumns.Add(pivotKeyValue, inColumnsByMeasureColumn);
        }

        inColumnsByMeasureColumn[measureColumn] = inColumn;
    }

    public IDictionary<QColumn, QColumn> InColumnsByMeasureColumnForValue(QLiteral pivotKeyValue) => _inColumns[pivotKeyValue];

    public string ResolveAlias(INamedTableIdResolver tableIdResolver) => Alias;

    /// <summary>
    /// The unpivot is written by the select it belongs to, after its FROM source.
    /// </summary>
    public string GenerateSelectSourceSql(IQuerySqlGenerator generator) => generator.GenerateSql(Alias);

    private sealed class ReferenceComparer<T> : IEqualityComparer<T> where T : class
    {
        public static readonly ReferenceComparer<T> Instance = new ReferenceComparer<T>();

        public bool Equals(T x, T y) => ReferenceEquals(x, y);

        public int GetHashCode(T obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
    }
}
