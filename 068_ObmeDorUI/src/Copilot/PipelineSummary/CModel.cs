/*
 * Immutable records that describe a model: CModel holds identity, name and description, a
 * parameter array and nested settings records for reporting, processing, profiling and the
 * database. Every property is init-only, so values are set in an object initializer or changed by
 * `with`, which runs the protected copy constructor and then applies the named changes. The copy
 * constructors copy references, so a copy shares its nested settings records and its Parameters
 * array with the original. Unset strings start empty, nested settings start as fresh instances and
 * Parameters starts as an empty array.
 */
using System;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources.Serialization.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Generated record equality compares every backing field, so two models whose Parameters arrays
/// hold equal elements but are different array instances compare unequal.
/// </summary>
public record CModel
{
    /// <summary>
    /// Left unset, the resource id stays Guid.Empty.
    /// </summary>
    private readonly Guid kat;

    public Guid ResourceId
    {
        get => kat;
        init => kat = value;
    }

    private readonly DomainObjectId kau = DomainObjectId.Empty;

    [ObjectId()]
    public DomainObjectId ModelId
    {
        get => kau;
        init => kau = value;
    }

    private readonly string kav = string.Empty;

    public string Name
    {
        get => kav;
        init => kav = value;
    }

    private readonly string kaw = string.Empty;

    public string Description
    {
        get => kaw;
        init => kaw = value;
    }

    private readonly CModelReportingSettings kax = new();

    public CModelReportingSettings ReportingSettings
    {
        get => kax;
        init => kax = value;
    }

    private readonly CModelProcessingSettings kay = new();

    public CModelProcessingSettings ProcessSettings
    {
        get => kay;
        init => kay = value;
    }

    private readonly CModelProfilingSettings kaz = new();

    public CModelProfilingSettings ProfileSettings
    {
        get => kaz;
        init => kaz = value;
    }

    /// <summary>
    /// The init accessor stores whatever array is passed, so the empty default holds only while the
    /// property is left unset; changing an element affects every copy that shares the array.
    /// </summary>
    private readonly CUserParameter[] kba = Array.Empty<CUserParameter>();
    public CUserParameter[] Parameters
    {
        get => kba;
        init => kba = value;
    }

    private readonly SemanticLayerType kbb;

    // Default value must be serialized for newly created models
    [SerializeDefaultValue()]
    public SemanticLayerType SemanticLayerType
    {
        get => kbb;
        init => kbb = value;
    }


    private readonly CModelDatabaseSettings kbc = new();

    public CModelDatabaseSettings DatabaseSettings
    {
        get => kbc;
        init => kbc = value;
    }



    /// <summary>
    /// Because this constructor is declared, `with` uses it instead of a generated one, so each new
    /// backing field must be copied here too. A field left out keeps its initializer value in the
    /// copy, so a model copied with `with { Name = "x" }` would silently reset that field.
    /// </summary>
    protected CModel(CModel original)
    {
        kat = original.kat;
        kau = original.kau;
        kav = original.kav;
        kaw = original.kaw;
        kax = original.kax;
        kay = original.kay;
        kaz = original.kaz;
        kba = original.kba;
        kbb = original.kbb;
        kbc = original.kbc;
    }



    /// <summary>
    /// Declaring the copy constructor removes the implicit parameterless constructor, so this one
    /// keeps `new CModel { ... }` and default creation possible.
    /// </summary>
    public CModel()
    {
    }
}

public record CModelReportingSettings
{
    private readonly string kbd = string.Empty;

    // Default value must be serialized for newly created models
    [SerializeDefaultValue()]
    public string TimeZoneId
    {
        get => kbd;
        init => kbd = value;
    }

    private readonly string kbe = string.Empty;
    public string DefaultCulture
    {
        get => kbe;
        init => kbe = value;
    }

    private readonly bool kbf = false;
    public bool DeployCalculations
    {
        get => kbf;
        init => kbf = value;
    }



    private readonly bool kbg = false;
    public bool EnableOData
    {
        get => kbg;
        init => kbg = value;
    }



    /// <summary>
    /// Null when no measure naming is set; the type allows null, unlike the other settings.
    /// </summary>
    private readonly CTabularMeasureNaming? kbh = null;
    public CTabularMeasureNaming? TabularMeasureNaming
    {
        get => kbh;
        init => kbh = value;
    }


    /// <summary>
    /// No initializer, so this starts at the type's default; the attribute keeps that default in
    /// serialized output.
    /// </summary>
    private readonly CSemanticLayer kbi;

    [SerializeDefaultValue()]
    public CSemanticLayer SemanticLayer
    {
        get => kbi;
        init => kbi = value;
    }


    private readonly CWarehouseDesign kbj;

    [SerializeDefaultValue()]
    public CWarehouseDesign WarehouseDesign
    {
        get => kbj;
        init => kbj = value;
    }



    /// <summary>
    /// Like CModel's copy constructor, this must copy every field, or `with` resets the missing one
    /// to its initializer.
    /// </summary>
    protected CModelReportingSettings(CModelReportingSettings original)
    {
        kbd = original.kbd;
        kbe = original.kbe;
        kbf = original.kbf;
        kbg = original.kbg;
        kbh = original.kbh;
        kbi = original.kbi;
        kbj = original.kbj;
    }



    public CModelReportingSettings()
    {
    }
}

/// <summary>
/// Left unset, the three strings stay empty.
/// </summary>
public record CModelDatabaseSettings
{
    private readonly string kbk = string.Empty;
    public string DatabaseName
    {
        get => kbk;
        init => kbk = value;
    }

    private readonly string kbl = string.Empty;
    public string CompatibilityMode
    {
        get => kbl;
        init => kbl = value;
    }

    private readonly string kbm = string.Empty;
    public string Collation
    {
        get => kbm;
        init => kbm = value;
    }



    protected CModelDatabaseSettings(CModelDatabaseSettings original)
    {
        kbk = original.kbk;
        kbl = original.kbl;
        kbm = original.kbm;
    }



    public CModelDatabaseSettings()
    {
    }
}

public record CModelProcessingSettings
{
    /// <summary>
    /// Both limits start at 0 when not set; nothing here checks their range.
    /// </summary>
    private readonly int kbn;
    /// Max parallelization in materializing sources
    public int MaxParallelMaterializeSource
    {
        get => kbn;
        init => kbn = value;
    }

    /// Max parallelization in materializing results
    private readonly int kbo;
    public int MaxParallelMaterializeResult
    {
        get => kbo;
        init => kbo = value;
    }

    /// Skip offline datasources when processing a model
    private readonly bool kbp;
    public bool SkipOfflineDataSources
    {
        get => kbp;
        init => kbp = value;
    }



    /// <summary>
    /// Copies all three processing values for `with`.
    /// </summary>
    protected CModelProcessingSettings(CModelProcessingSettings original)
    {
        kbn = original.kbn;
        kbo = original.kbo;
        kbp = original.kbp;
    }



    public CModelProcessingSettings()
    {
    }
}

public record CModelProfilingSettings
{
    private readonly bool kbq;
    /// Profile the saved, reprocessed data if it exists.
    public bool UseProcessedDataIfAvailable
    {
        get => kbq;
        init => kbq = value;
    }



    protected CModelProfilingSettings(CModelProfilingSettings original)
    {
        // The single flag is copied; without this line `with` copies would always read false.
        kbq = original.kbq;
    }



    public CModelProfilingSettings()
    {
    }
}

/// <summary>
/// One user parameter; DataType and Value are both plain strings, and nothing in this record checks
/// or converts Value against DataType.
/// </summary>
public record CUserParameter
{
    /// <summary>
    /// The default id wraps Guid.Empty, so unset parameters all share the same id.
    /// </summary>
    private readonly ParameterId kbr = new(Guid.Empty);

    [ObjectId()]
    public ParameterId Id
    {
        get => kbr;
        init => kbr = value;
    }

    private readonly string kbs = string.Empty;
    public string Name
    {
        get => kbs;
        init => kbs = value;
    }

    private readonly string kbt = string.Empty;
    public string Description
    {
        get => kbt;
        init => kbt = value;
    }

    private readonly string kbu = string.Empty;
    public string DataType
    {
        get => kbu;
        init => kbu = value;
    }

    private readonly string kbv = string.Empty;
    public string Value
    {
        get => kbv;
        init => kbv = value;
    }



    /// <summary>
    /// Copies every field for `with`; as in the other records, a field added later must be copied
    /// here too.
    /// </summary>
    protected CUserParameter(CUserParameter original)
    {
        kbr = original.kbr;
        kbs = original.kbs;
        kbt = original.kbt;
        kbu = original.kbu;
        kbv = original.kbv;
    }



    public CUserParameter()
    {
    }
}
