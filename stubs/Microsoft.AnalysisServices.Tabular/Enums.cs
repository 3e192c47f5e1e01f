// Stand-in for Microsoft.AnalysisServices.Tabular (TOM, not served), written from this code base's callers: the enums
// of the tabular model.
namespace Microsoft.AnalysisServices.Tabular
{
    /// <summary>
    /// The TOM enum has further states, such as SyntaxError, that are not listed here. A switch
    /// over only these values can therefore meet other values when it runs against a real server.
    /// </summary>
    public enum ObjectState
    {
        Ready = 1,
        NoData = 3,
        CalculationNeeded = 4,
        SemanticError = 5,
        EvaluationError = 6,
        DependencyError = 7,
        Incomplete = 8,
    }

    public enum DataType
    {
        Automatic = 1,
        String = 2,
        Int64 = 6,
        Double = 8,
        DateTime = 9,
        Decimal = 10,
        Boolean = 11,
        Binary = 17,
        Unknown = 19,
        Variant = 20,
    }

    public enum AggregateFunction
    {
        Default = 1,
        None = 2,
        Sum = 3,
        Min = 4,
        Max = 5,
        Count = 6,
        Average = 7,
        DistinctCount = 8,
    }

    public enum ColumnType
    {
        Data = 1,
        Calculated = 2,
        RowNumber = 3,
        CalculatedTableColumn = 4,
    }

    public enum PartitionSourceType
    {
        Query = 1,
        Calculated = 2,
        None = 3,
        M = 4,
        Entity = 5,
        PolicyRange = 6,
        CalculationGroup = 7,
        Inferred = 8,
    }

    public enum RelationshipType
    {
        SingleColumn = 1,
    }

    public enum RelationshipEndCardinality
    {
        None = 0,
        One = 1,
        Many = 2,
    }

    public enum ModelPermission
    {
        None = 1,
        Read = 2,
        ReadRefresh = 3,
        Refresh = 4,
        Administrator = 5,
    }

    public enum MetadataPermission
    {
        Default = 0,
        None = 1,
        Read = 2,
    }

    public enum ImpersonationMode
    {
        Default = 1,
        ImpersonateAccount = 2,
        ImpersonateAnonymous = 3,
        ImpersonateCurrentUser = 4,
        ImpersonateServiceAccount = 5,
        ImpersonateUnattendedAccount = 6,
    }

    public enum RefreshType
    {
        Full = 1,
        ClearValues = 2,
        Calculate = 3,
        DataOnly = 4,
        Automatic = 5,
        Add = 7,
        Defragment = 8,
    }
}
