/*
 * Answers metadata questions about a tabular Analysis Services model through the TOM object model,
 * as the tabular form of IAmoDataManager. Methods that need the model borrow a pooled server
 * context from the connection factory, either a system or a user context, and dispose it with a
 * using declaration when the method ends. Many lookups first resolve names through the cube
 * definition from CubeDefinitionFactory. They then find the matching table, hierarchy or level in
 * the live model and return bracketed unique names built by BuildHierarchyUniqueName.
 * Multidimensional-only questions, such as security members, attribute relationships and
 * unknown-member behaviour, get fixed empty or default answers without contacting the server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Serilog;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Adomd;
using Pelvazo.Olap.Amo;
using GarmeFen.Resources.Olap;
using Pelvazo.Collections;
using Pelvazo.CubeModel;
using Pelvazo.JsonSerialization;
using Pelvazo.Pooling;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;
using Microsoft.AnalysisServices;
using Tabular = Microsoft.AnalysisServices.Tabular;





namespace Pelvazo.Olap.Tom;

/// <summary>
/// Keeps no model state between calls, so each answer comes from the server context borrowed for
/// that call.
/// </summary>
public class TomDataManager : IAmoDataManager
{
    private IDatabaseConnectionInfo _connectionInfo;
    private IAmoConnectionFactory _amoConnectionFactory;

    public TomDataManager(IDatabaseConnectionInfo connectionInfo, IAmoConnectionFactory amoConnectionFactory)
    {
        this._connectionInfo = connectionInfo;
        this._amoConnectionFactory = amoConnectionFactory;
        // The cast gives null when the connection info is not cube-level; cube-scoped methods pass
        // _cubeConnectionInfo on to CubeDefinitionFactory and the factory.
        _cubeConnectionInfo = this._connectionInfo as ICubeConnectionInfo;
    }


    public IDatabaseConnectionInfo DatabaseConnectionInfo => this._connectionInfo;

    public ICubeConnectionInfo? CubeConnectionInfo => this._cubeConnectionInfo;

    private ICubeConnectionInfo? _cubeConnectionInfo { get; }


    public DateTime FetchCubeLastUpdated()
    {
        try
        {
            using var server = this._amoConnectionFactory.GetServerContextForSystem(this._connectionInfo);
            var context = server.Resource;
            // The context is refreshed before any value is read, as in the other timestamp and
            // annotation reads below.
            context.RefreshIfStale();
            return context.TomDatabase.LastProcessed;
        }
        catch (AmoException ex)
        {
            // AMO failures are logged at Verbose level and rethrown wrapped in an OlapException
            // carrying FetchLastUpdateTimeFailed, with the original as the inner exception.
            Log.Verbose(ex, "Error fetching cube action time");
            throw new OlapException("Error fetching cube action time", OlapText.FetchLastUpdateTimeFailed, ex);
        }
    }

    /// <summary>
    /// Returns the shared Null info without borrowing a server context; the NoLogging and model
    /// variants below do the same.
    /// </summary>
    public ISecurityAnnotationInfo FetchSecurityAnnotationInfo() => Pelvazo.Olap.Amo.SecurityAnnotationInfo.Null;


    public ISecurityAnnotationInfo FetchSecurityAnnotationInfoNoLogging() => Pelvazo.Olap.Amo.SecurityAnnotationInfo.Null;


    public IWholeModelAnnotationInfo FetchModelAnnotationInfo() => Pelvazo.Olap.Amo.WholeModelAnnotationInfo.Null;


    public string FetchPublishedDatabaseVersion()
    {
        using var server = this._amoConnectionFactory.GetServerContextForSystem(this._connectionInfo);
        var amoServerContext = server.Resource;

        amoServerContext.RefreshIfStale();
        // A null model and a missing annotation both lead to the empty-string result below.
        var annotation = amoServerContext.Model?.Annotations.Find(AnnotationNames.PublishedVersionAnnotationName);

        return annotation != null ? annotation.Value : string.Empty;
    }

    public DateTime FetchLastDatabaseUpdate()
    {
        try
        {
            using var server = this._amoConnectionFactory.GetServerContextForSystem(this._connectionInfo);
            var amoServerContext = server.Resource;
            amoServerContext.RefreshIfStale();
            // Reads the database LastUpdate rather than LastProcessed, and the wrapped error below
            // names the server and database.
            return amoServerContext.Model.Database.LastUpdate;
        }
        catch (AmoException ex)
        {
            Log.Verbose(ex, "Error fetching last cube update on {Server}/{Database}", this._connectionInfo.Server,
                this._connectionInfo.DatabaseName);
            throw new OlapException("Error fetching last cube update on " + this._connectionInfo.Server + "/" + this._connectionInfo.DatabaseName,
                OlapText.FetchLastUpdateTimeFailed, ex);
        }
    }

    public IDictionary<string, IEnumerable<string>> FetchDatabaseSecurityMembers()
    {
        // A fresh empty dictionary on each call, so a caller that adds to it does not affect other
        // callers.
        return new Dictionary<string, IEnumerable<string>>();
    }

    public IReadOnlyList<string> FetchMeasureGroupKeyAttributes(string measureGroupName)
    {
        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        var amoServerContext = server.Resource;
        // Gives null both for an unknown table and for a table without measures, and both cases
        // end in an empty list.
        var measureGroup = FindMeasureGroup(measureGroupName, amoServerContext);

        if (measureGroup is not null)
        {
            // Example: for group Sales with relationships Sales→Date and Sales→Product, the result
            // is ["[Date].[DateKey]", "[Product].[ProductKey]", "[Sales].[SalesKey]"], related
            // tables first and the group last. Each table needs a column marked IsKey, otherwise
            // First throws.
            return measureGroup.Model.Relationships
                .Where(r => r.FromTable.Name == measureGroupName)
                .Select(r => r.ToTable)
                .Append(measureGroup)
                .Select(r => BuildHierarchyUniqueName(r, r.Columns.First(c => c.IsKey).Name))
                .ToArray();
        }

        return Array.Empty<string>();
    }

    private static Tabular.Table? FindMeasureGroup(string measureGroupName, ASServer server)
    {
        // A table counts as a measure group only if it exists and has at least one measure.
        var measureGroup = server.Model.Tables.Find(measureGroupName);
        if (measureGroup is null || !measureGroup.Measures.Any())
        {
            return null;
        }

        return measureGroup;
    }



    /// <summary>
    ///     Returns a dictionary that maps the measure group name to the list of related dimension names for that measure group.
    /// </summary>
    public IReadOnlyDictionary<string, IReadOnlyList<string>> FetchMeasureGroupRelationships()
    {
        try
        {
            using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
            var model = server.Resource.Model;
            if (model is null)
            {
                // A context without a model yields an empty map rather than an exception.
                return new Dictionary<string, IReadOnlyList<string>>();
            }

            var returnDictionary = new Dictionary<string, IReadOnlyList<string>>();
            // Only tables with measures that the cube definition also exposes become keys.
            // Example: Sales relating to Date and Product maps to ["Sales", "Date", "Product"],
            // with the group's own name first.
            foreach (var measureGroup in GetVisibleMeasureGroups(model.Tables.Where(t => t.Measures.Any())))
            {
                var relationships = new List<string> { measureGroup.Name };
                relationships.AddRange(model.Relationships.Where(r => r.FromTable.Name == measureGroup.Name).Select(r => r.ToTable.Name));
                returnDictionary[measureGroup.Name] = relationships;
            }

            return returnDictionary;
        }
        catch (AmoException aex)
        {
            Log.Warning(aex,
                "Failed to fetch measure group related dimensions for cube {Server}/{Database}/{CubeName}",
                this._cubeConnectionInfo.Server, this._cubeConnectionInfo.DatabaseName, this._cubeConnectionInfo.CubeName);
            // The original AmoException is rethrown unchanged after logging.
            throw;
        }
    }


    private IEnumerable<Tabular.Table> GetVisibleMeasureGroups(IEnumerable<Tabular.Table> measureGroups)
    {
        // Visibility is judged by the cube definition, not by the live model, so a table whose
        // measures the definition does not list is dropped.
        var cubeDef = CubeDefinitionFactory.GetCubeDef(this._cubeConnectionInfo);
        return measureGroups.Where(mg => cubeDef.GetMeasureGroupMeasures(mg.Name).Any());
    }

    public Guid? FetchPelvazoCreatedByModelAnnotation()
    {
        try
        {
            using var server = this._amoConnectionFactory.GetServerContextForSystem(this._connectionInfo);
            var amoServerContext = server.Resource;
            amoServerContext.RefreshIfStale();
            var annotation = amoServerContext.Model.Annotations.Find(AnnotationNames.PelvazoCreatedByModelAnnotation);
            // A missing annotation and a value that does not parse as a Guid both give null.
            return annotation != null && Guid.TryParse(annotation.Value, out var createdById) ? createdById : null;
        }
        catch (Exception ex)
        {
            // Any exception, not only AMO ones, is logged as a warning and turned into null, so
            // this method does not throw from inside the try block.
            Log.Warning(ex, "Error fetching pelvazo created annotation on {Server}/{Database}", this._connectionInfo.Server,
                this._connectionInfo.DatabaseName);
            return null;
        }
    }


    public void RefreshConnection()
    {
        // Delegates to the factory's pool refresh for this connection; this class holds no state
        // to reset.
        this._amoConnectionFactory.RefreshPool(this._connectionInfo);
    }

    public string DatabaseCaption { get; }

    public IPelvazoHierarchy GetAttribute(string attributeUniqueName)
    {
        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);

        // Resolution uses only the first and last dot-separated parts of the name; see
        // GetAttributeByUniqueName.
        Tabular.Column? attribute = GetAttributeByUniqueName(server, attributeUniqueName);
        var cubeDimension = attribute?.Table;
        if (attribute is null || cubeDimension is null)
            return null;

        // Example: table Date and column Month give the full name "Date Month" and the unique name
        // "[Date].[Month]".
        var fullName = cubeDimension.Name + " " + attribute.Name;
        // Because otherHierarchy is true, the level-count argument passed below is 2.
        var otherHierarchy = true;
        // Without a SortByColumn the order is MEMBER_VALUE and the last argument is the column's
        // own unique name. With one, the order is Caption and the last argument names the sort
        // column, e.g. "[Date].[MonthNumber]". The time flag is true when the table's DataCategory
        // is "Time".
        return new PelvazoHierarchy(BuildHierarchyUniqueName(cubeDimension, attribute.Name), attribute.Name, fullName, attribute.Description, string.Empty,
            "[" + cubeDimension.Name + "]", PelvazoHierarchyOrigin.AttributeHierarchy, string.Empty, cubeDimension.DataCategory == "Time", false, otherHierarchy,
            otherHierarchy ? 2 : 1, attribute.SortByColumn is null ? "MEMBER_VALUE" : "Caption",
            BuildHierarchyUniqueName(cubeDimension, attribute.SortByColumn?.Name ?? attribute.Name));
    }

    private static string BuildHierarchyUniqueName(Tabular.Table cubeDimension, string hierarchyName)
    {
        // [dimensionName].[hierarchyName]
        return $"[{cubeDimension.Name}].[{hierarchyName}]";
    }

    public string GetDimensionKeyAttribute(string dimensionUniqueName)
    {
        // The dimension is found in the cube definition and then mapped by name to the model
        // table, whose first key column is returned, using the system context.
        var cubeDef = CubeDefinitionFactory.GetCubeDef(this._cubeConnectionInfo);
        var dimension = cubeDef.GetDimension(dimensionUniqueName);

        using var server = this._amoConnectionFactory.GetServerContextForSystem(this._cubeConnectionInfo);
        var cubeDimension = GetCubeDimension(server.Resource, dimension.Name);
        return BuildHierarchyUniqueName(cubeDimension, cubeDimension.Columns.First(c => c.IsKey).Name);
    }

    private static Tabular.Table GetCubeDimension(ASServer pelvazoServer, string dimensionName)
    {
        return pelvazoServer.Model.Tables.Find(dimensionName);
    }

    public PowerBIModelInformation? GetPowerBIModelInformation()
    {
        using (var server = this._amoConnectionFactory.GetServerContextForSystem(this._cubeConnectionInfo))
        {
            var amoServerContext = server.Resource;
            if (amoServerContext is not null)
            {
                var model = amoServerContext.Model;
                // Only a database in PowerBI compatibility mode yields information; a null
                // context, a null model or any other mode gives null.
                if (model is not null && model.Database is Tabular.Database db &&
                    db.CompatibilityMode == CompatibilityMode.PowerBI)
                {
                    return new PowerBIModelInformation(amoServerContext.Model.Name, amoServerContext.Model.Database.ID, amoServerContext.TomServer.Name);
                }
            }
        
            return null;
        }
    }

    public AttributeType GetAttributeTypeForAttribute(string attributeUniqueName)
    {
        if (attributeUniqueName == null)
            throw new ArgumentNullException(nameof(attributeUniqueName));
        {
            using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);

            Tabular.Column? attribute = GetAttributeByUniqueName(server, attributeUniqueName);

            // An unresolved column counts as Regular; otherwise its DataCategory text is converted
            // to AttributeType by ToEnum.
            return attribute == null ? AttributeType.Regular : attribute.DataCategory.ToEnum<AttributeType>();
        }
    }

    private static Tabular.Column? GetAttributeByUniqueName(IPooledResourceContext<ASServer> serverContext, string attributeUniqueName)
    {
        var server = serverContext.Resource;
        // Example: "[Date].[Calendar Year]" gives table "Date" and column "Calendar Year";
        // "[Date].[Calendar].[Year]" gives table Date and column Year, and the middle part is
        // ignored.
        var dimensionName = attributeUniqueName.Split('.').First().Trim('[', ']');
        var attributeName = attributeUniqueName.Split('.').Last().Trim('[', ']');
        try
        {
            var dimension = server.Model.Tables.Find(dimensionName);
            return dimension?.Columns.Find(attributeName);
        }
        catch (AmoException)
        {
            // An AMO error during the lookup is treated as not found.
            return null;
        }
    }

    public IReadOnlyList<string> GetAttributeRelationshipsForAttribute(string attributeUniqueName)
    {
        // Tabular models in Power BI Premium/AAS use implicit columnar relationships
        // Therefore don't use DMVs/etc. here - otherwise you can get empty results and unexpected problems!
        return Array.Empty<string>();
    }

    public string? GetSourceAttributeForLevel(IPelvazoLevel pelvazoLevel)
    {
        if (pelvazoLevel is null)
        {
            return null;
        }
        var cubeDef = CubeDefinitionFactory.GetCubeDef(this._cubeConnectionInfo);

        var pelvazoHierarchy = cubeDef.GetHierarchy(pelvazoLevel.HierarchyUniqueName);
        // The All level at level 0 has no source column. Since && binds tighter than ||, the level
        // test applies only when the hierarchy exists.
        if (pelvazoHierarchy is null || pelvazoHierarchy.HasAllLevel && pelvazoLevel.LevelNumber == 0)
        {
            return null;
        }

        var pelvazoDimension = cubeDef.GetDimension(pelvazoHierarchy.DimensionUniqueName);

        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        var tableCubeDimension = GetCubeDimension(server.Resource, pelvazoDimension.Name);
        if (tableCubeDimension is null)
            return null;

        var hierarchy = tableCubeDimension.Hierarchies.Find(pelvazoHierarchy.Name);
        if (hierarchy is not null)
        {
            var level = hierarchy.Levels.Find(pelvazoLevel.Name);
            if (level is null)
            {
                return null;
            }

            // Returns the level's underlying column, e.g. level Month over column MonthName in
            // table Date gives "[Date].[MonthName]".
            return BuildHierarchyUniqueName(tableCubeDimension, level.Column.Name);
        }

        return null;
    }


    /// <summary>
    ///     Returns true if the hierarchy is valid for the given dimension type.
    /// </summary>
    /// <param name="uniqueName">The hierarchy to validate.</param>
    /// <param name="dimensionType">The dimension type, e.g. "Time".</param>
    public bool ValidateHierarchyForDimensionType(string uniqueName, string dimensionType)
    {
        if (uniqueName == null)
        {
            throw new ArgumentNullException(nameof(uniqueName));
        }
        if (dimensionType == null)
        {
            throw new ArgumentNullException(nameof(dimensionType));
        }

        var cuebDef = CubeDefinitionFactory.GetCubeDef(this._cubeConnectionInfo);

        // NOTE: The Pelvazo Custom "Time" hierarchies are exposed as composite level hierarchies
        //       so the code to select the first hierarchy based on the dimension type will no longer work efficiently in this scenario. To bypass this, the worked around is to
        //       validate this as a Time hierarchy based on its unique name.
        if (dimensionType == "Time" && cuebDef.IsTimeHierarchy(uniqueName))
        {
            return true;
        }

        var pelvazoHierarchy = cuebDef.GetHierarchy(uniqueName);
        // Attribute hierarchies never validate here; only user hierarchies reach the DataCategory
        // comparison.
        if (pelvazoHierarchy is null || pelvazoHierarchy.HierarchyOrigin == PelvazoHierarchyOrigin.AttributeHierarchy)
        {
            return false;
        }

        var pelvazoDimension = cuebDef.GetDimension(pelvazoHierarchy.DimensionUniqueName);

        if (pelvazoDimension is null)
        {
            return false;
        }

        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        var cubeDimension = GetCubeDimension(server.Resource, pelvazoDimension.Name);
        // A missing table compares null with the type and gives false.
        return cubeDimension?.DataCategory == dimensionType;
    }

    public string GetParentMemberForHierarchy(string hierarchyUniqueName)
    {
        if (hierarchyUniqueName == null)
        {
            throw new ArgumentNullException(nameof(hierarchyUniqueName));
        }

        var cuebDef = CubeDefinitionFactory.GetCubeDef(this._cubeConnectionInfo);

        var pelvazoHierarchy = cuebDef.GetHierarchy(hierarchyUniqueName);

        if (pelvazoHierarchy is null)
        {
            return null;
        }

        var pelvazoDimension = cuebDef.GetDimension(pelvazoHierarchy.DimensionUniqueName);

        if (pelvazoDimension is null)
        {
            return null;
        }

        // Example: "[Date].[Calendar]" gives "[Date].[Calendar].[All]", once both the hierarchy
        // and its dimension exist in the cube definition.
        return GetAllMemberUniqueName(pelvazoHierarchy, "All");
    }

    public string? GetAllMemberUniqueName(string hierarchyUniqueName)
    {
        var cuebDef = CubeDefinitionFactory.GetCubeDef(this._cubeConnectionInfo);

        var pelvazoHierarchy = cuebDef.GetHierarchy(hierarchyUniqueName);

        if (pelvazoHierarchy is null)
        {
            return null;
        }

        var pelvazoDimension = cuebDef.GetDimension(pelvazoHierarchy.DimensionUniqueName);

        if (pelvazoDimension is null)
        {
            return null;
        }

        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        // Builds the same All-member name as GetParentMemberForHierarchy, taken from the cube
        // definition's hierarchy rather than from the server model.
        return GetAllMemberUniqueName(pelvazoHierarchy, "All");
    }

    private static string GetAllMemberUniqueName(IPelvazoHierarchy pelvazoHierarchy, string allMember) => pelvazoHierarchy.UniqueName + ".[" + allMember + "]";

    public IReadOnlyDictionary<string, LinkAttributeAnnotation> GetLinkAttributeAnnotation(string dimensionName)
    {
        try
        {
            using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
            var amoServerContext = server.Resource;
            amoServerContext.RefreshIfStale();
            var annotation = GetCubeDimension(amoServerContext, dimensionName)?.Annotations.Find(AnnotationNames.LinkAttributeAnnotationName);
            // The table annotation holds JSON that maps names to link annotations. A missing
            // table, a missing annotation or a null parse result gives an empty dictionary, and so
            // does any exception, after a warning is logged.
            return annotation?.Value.PelvazoFromCleanJson<Dictionary<string, LinkAttributeAnnotation>>() ??
                   new Dictionary<string, LinkAttributeAnnotation>();
        }
        catch (Exception ex)
        {
            Log.Warning(ex, "Error fetching link templates for dimension {DimensionName}", dimensionName);
            return new Dictionary<string, LinkAttributeAnnotation>();
        }
    }

    public UnknownMemberBehavior DimensionUnknownMemberBehavior(string dimensionName)
    {
        // Tabular models in Power BI Premium/AAS always return blank.
        return UnknownMemberBehavior.AutomaticNull;
    }

    public bool ProcessedWithUnhealthyWarehouse()
    {
        // Tabular models here never report processing with an unhealthy warehouse.
        return false;
    }

    public bool IsAttributeKeyDateTyped(string attributeUniqueName)
    {
        // Null or empty names give false before any server context is borrowed; an unresolved
        // column also gives false.
        if (attributeUniqueName.IsNullOrEmpty())
        {
            return false;
        }

        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);

        var attribute = GetAttributeByUniqueName(server, attributeUniqueName);
        return attribute != null && attribute.DataType == Tabular.DataType.DateTime;
    }

    public IReadOnlyList<string> GetKeyAttributesForLevel(IPelvazoLevel pelvazoLevel)
    {

        if (pelvazoLevel is null)
        {
            return Array.Empty<string>();
        }
        var cubeDef = CubeDefinitionFactory.GetCubeDef(this._cubeConnectionInfo);

        Tabular.Table? cubeDimension;

        var pelvazoHierarchy = cubeDef.GetHierarchy(pelvazoLevel.HierarchyUniqueName);
        // Same rule as GetSourceAttributeForLevel: the All level at level 0 has no key attributes.
        if (pelvazoHierarchy.HasAllLevel && pelvazoLevel.LevelNumber == 0)
        {
            return Array.Empty<string>();
        }

        var pelvazoDimension = cubeDef.GetDimension(pelvazoHierarchy.DimensionUniqueName);

        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        var pelvazoServer = server.Resource;
        cubeDimension = GetCubeDimension(pelvazoServer, pelvazoDimension.Name);
        if (cubeDimension is null)
            return Array.Empty<string>();

        var hierarchy = cubeDimension.Hierarchies.Find(pelvazoHierarchy.Name);
        if (hierarchy is not null)
        {
            var level = hierarchy.Levels.Find(pelvazoLevel.Name);
            if (level is null)
            {
                return Array.Empty<string>();
            }

            // Once the level is found, the result is every key column of the table, not a column
            // of the level; e.g. a Date table keyed by DateKey gives ["[Date].[DateKey]"].
            return cubeDimension.Columns.Where(c => c.IsKey).Select(c => c is not null ? BuildHierarchyUniqueName(cubeDimension, c.Name) : null)
                .ToArray();
        }

        return Array.Empty<string>();
    }

    /// <summary>
    /// A tabular attribute acts as its own key, so the name is returned unchanged in a one-item
    /// array.
    /// </summary>
    public IReadOnlyList<string> GetKeyAttributesForAttribute(string attributeUniqueName) => new[] { attributeUniqueName };

    // A tabular model's tables have names only: the name stands for the id, as FetchMeasureGroupRelationships keys
    // measure groups by table name.
    public IReadOnlyDictionary<string, string> FetchAllDimensionIds()
    {
        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        return server.Resource.Model.Tables.ToDictionary(t => t.Name, t => t.Name);
    }

    public string? GetMeasureGroupId(string measureGroupUniqueName)
    {
        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        // Returns the table name only when the table exists and has measures, following
        // FindMeasureGroup.
        return FindMeasureGroup(measureGroupUniqueName, server.Resource)?.Name;
    }

    public string? GetDimensionId(string dimensionName)
    {
        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        // The table name doubles as the id; the result is null when no table has that name.
        return GetCubeDimension(server.Resource, dimensionName)?.Name;
    }

    // The dimension type is a table's DataCategory, as in ValidateHierarchyForDimensionType; several tables of the
    // type give no default.
    public string? GetDefaultDimensionForDimensionType(string dimensionType)
    {
        if (dimensionType == null)
            throw new ArgumentNullException(nameof(dimensionType));

        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        var table = server.Resource.Model.Tables.SingleOrDefaultIfMore(t => t.DataCategory == dimensionType);
        // Example: type "Time" with the single table Date gives "[Date]".
        return table is null ? null : "[" + table.Name + "]";
    }

    // Only a table with a single hierarchy has a default one.
    public string? GetDefaultHierarchyForDimensionType(string dimensionType)
    {
        if (dimensionType == null)
            throw new ArgumentNullException(nameof(dimensionType));

        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        var table = server.Resource.Model.Tables.SingleOrDefaultIfMore(t => t.DataCategory == dimensionType);
        var hierarchy = table?.Hierarchies.SingleOrDefaultIfMore();
        // Example: table Date whose only hierarchy is Calendar gives "[Date].[Calendar]".
        return hierarchy is null ? null : BuildHierarchyUniqueName(table, hierarchy.Name);
    }

    // The level whose column's DataCategory is of the time attribute type, e.g. "[Date].[Calendar].[Month]".
    public string? GetHierarchyLevelForTimeAttributeType(string hierarchyUniqueName, TimeAttributeType attributeType)
    {
        if (hierarchyUniqueName == null)
            throw new ArgumentNullException(nameof(hierarchyUniqueName));

        var cubeDef = CubeDefinitionFactory.GetCubeDef(this._cubeConnectionInfo);
        var pelvazoHierarchy = cubeDef.GetHierarchy(hierarchyUniqueName);
        var pelvazoDimension = pelvazoHierarchy is null ? null : cubeDef.GetDimension(pelvazoHierarchy.DimensionUniqueName);
        if (pelvazoDimension is null)
            return null;

        using var server = this._amoConnectionFactory.GetServerContextForUser(this._connectionInfo);
        var table = GetCubeDimension(server.Resource, pelvazoDimension.Name);
        // Each level's column DataCategory is parsed to AttributeType and mapped to
        // TimeAttributeType. The first level, in collection order, whose mapped type equals
        // attributeType is chosen.
        var level = table?.Hierarchies.Find(pelvazoHierarchy!.Name)?.Levels
            .FirstOrDefault(l => l.Column?.DataCategory.ToEnumOrDefault<AttributeType>().ToTimeAttributeType() == attributeType);
        // The middle part comes from the level's own hierarchy name, which is the hierarchy found
        // above by name.
        return level is null ? null : $"[{table!.Name}].[{level.Hierarchy.Name}].[{level.Name}]";
    }
}
