namespace ObmeDor.MigrationAssistant.CubeXpress
{
    /// <summary>What loading a table does when two rows share a logical key.</summary>
    public enum DuplicateKeyHandlingMethod
    {
        ReportError,
    }
}

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    /// <summary>The kind of an analysis dimension a data source offers.</summary>
    public enum AnalysisDimensionType
    {
        Financial,
    }
}

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    /// <summary>Where a computed staging column is worked out; NotComputed for a plain column.</summary>
    public enum ComputedCalcType
    {
        NotComputed,
        PopulateStaging,
        StagingCalc,
    }

    /// <summary>Whether one side of a relationship mapping is a column or a constant value.</summary>
    public enum ColumnMappingType
    {
        Column,
        Constant,
    }

    public enum Cardinality
    {
        ManyToOne,
    }
}

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.Ax
{
    /// <summary>The Dynamics AX release a CubeXpress AX source reads (AX 4, AX 2009, AX 2012 and its R2/R3).</summary>
    public enum AxVersion
    {
        Ax4,
        Ax5,
        Ax6,
        Ax6R2,
        Ax6R3,
    }
}

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.Crm
{
    /// <summary>The Dynamics CRM release (4.0, 2011, 2013) of a CubeXpress CRM source's endpoint.</summary>
    public enum CrmVersion
    {
        Crm40,
        Crm50,
        Crm60,
    }
}

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources.Nav
{
    /// <summary>
    /// The Dynamics NAV release of a CubeXpress NAV source; only reported as text. No caller names a release, so no
    /// member is written here.
    /// </summary>
    public enum NavVersion
    {
    }
}

namespace ObmeDor.MigrationAssistant.CubeXpress.Sources
{
    /// <summary>How a CubeXpress database source signs in to its database.</summary>
    public enum DatabaseAuthentication
    {
        Service = 0,
        Sql = 1,
        Windows = 2,
    }
}

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    /// <summary>Marks the company columns CubeXpress adds to staging tables; Normal for any other column.</summary>
    public enum SpecialColumnType
    {
        Normal,
        RelationshipCompanyFK,
        CompanyFKName,
    }
}
