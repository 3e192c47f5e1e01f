/*
 * Loads calculation templates from resources embedded in this assembly. A template id names a
 * .liquid template and a .json metadata file, and the metadata points, by CTE index, to further
 * .liquid join templates and .sql query scripts under the same prefix. Metadata is deserialized
 * once per id and cached in a static dictionary shared by all instances. All finds ids from the
 * .json resource names and drops those whose metadata comes back null.
 */
using System.Collections.Concurrent;
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates.Metadata;
using Pelvazo.Primitives;
using Pelvazo.Reflection;
using Pelvazo.Utilities;

namespace ObmeDor.CalculationTemplates;

public interface ICalculationTemplates
{
    /// <summary>
    /// Returns the templates identified by <paramref name="id"/>
    /// </summary>
    /// <param name="id">Template id</param>
    ICalculationTemplate? GetTemplate(CalculationTemplateId id);

    /// <summary>
    /// Return the templates that join the CTE at <paramref name="cteIndex"/>
    /// </summary>
    string? GetJoinTemplate(CalculationTemplateId id, int cteIndex);

    /// <summary>
    /// Return the queries that define the CTE at <paramref name="cteIndex"/>
    /// </summary>
    string? GetCteQuery(CalculationTemplateId id, int cteIndex);

    /// <summary>
    /// Returns the metadata identified by <paramref name="id"/>
    /// </summary>
    /// <param name="id">Template id</param>
    CalculationTemplateMetadataModel GetMetadata(CalculationTemplateId id);

    /// <summary>
    /// Returns all calculation templates
    /// </summary>
    IEnumerable<(CalculationTemplateId Id, CalculationTemplateMetadataModel Model)> All();
}

[SingleInstance(As = [typeof(ICalculationTemplates)])]
public class CalculationTemplates : ICalculationTemplates
{
    /// <summary>
    /// Keyed by template id. A missing metadata resource is stored as null too, so it is not read
    /// again for that id.
    /// </summary>
    private static readonly ConcurrentDictionary<CalculationTemplateId, CalculationTemplateMetadataModel?> Metadata
        = new();
    /// <summary>
    /// Built from nameof so it matches the embedded resource prefix
    /// "ObmeDor.CalculationTemplates.Templates".
    /// </summary>
    private const string TemplateNamespace = $"{nameof(ObmeDor)}.{nameof(CalculationTemplates)}.Templates";
    private const string TemplateMetadataExtension = ".json";
    
    private readonly CalculationTemplateMetadataModelDeserializer metadataDeserializer;

    public CalculationTemplates(CalculationTemplateMetadataModelDeserializer metadataDeserializer)
    {
        this.metadataDeserializer = metadataDeserializer;
    }

    /// <summary>
    /// A name is the prefix, the key and an extension; key Foo gives the prefix followed by
    /// .Foo.liquid.
    /// </summary>
    private static string TemplateResourceName(string key)
    {
        return $"{TemplateNamespace}.{key}.liquid";
    }

    private static string MetadataResourceName(CalculationTemplateId id)
    {
        return $"{TemplateNamespace}.{id}{TemplateMetadataExtension}";
    }

    private static string ScriptResourceName(string key)
    {
        return $"{TemplateNamespace}.{key}.sql";
    }

    public ICalculationTemplate? GetTemplate(CalculationTemplateId id)
    {
        return GetTemplateString(id).Safe(_ => new CalculationTemplate(id, _));
    }
    
    public string? GetJoinTemplate(CalculationTemplateId id, int cteIndex)
    {
        // Looks up the metadata, indexes each query list at cteIndex and loads the named join
        // template. An index past a list's end throws from the indexer rather than giving null.
        return GetMetadata(id).Safe(m => m.CteQuery.Select(q => GetResourceString(TemplateResourceName(q.Queries[cteIndex].JoinTemplate))).OrNull());
    }

    public string? GetCteQuery(CalculationTemplateId id, int cteIndex)
    {
        // Same path as GetJoinTemplate, but loads the .sql script named by QueryScript.
        return GetMetadata(id).Safe(m => m.CteQuery.Select(q => GetResourceString(ScriptResourceName(q.Queries[cteIndex].QueryScript))).OrNull());
    }

    public CalculationTemplateMetadataModel? GetMetadata(CalculationTemplateId id)
    {
        // GetOrAdd runs the factory only on a miss; under concurrent first calls it may run more
        // than once, but one result is kept.
        return Metadata.GetOrAdd(id, t => GetMetadataString(t)?.Safe(json=>metadataDeserializer.Deserialize(json)));
    }

    public IEnumerable<(CalculationTemplateId Id, CalculationTemplateMetadataModel Model)> All()
    {
        // The null-forgiving operator only silences the compiler; the Where clause is what removes
        // ids with null metadata.
        return FindAllTemplateIds()
            .Select(id => (id, GetMetadata(id)!))
            .Where(t => t.Item2 != null);
    }

    internal static IEnumerable<CalculationTemplateId> FindAllTemplateIds()
    {
        return typeof(CalculationTemplates)
            .Assembly
            .GetManifestResourceNames()
            .Where(name => name.StartsWith(TemplateNamespace))
            .Where(name => name.EndsWith(TemplateMetadataExtension))
            .Select(name => Path.GetFileNameWithoutExtension(name.Substring(TemplateNamespace.Length + 1)))
            .Select(id => new CalculationTemplateId(id));
    }
    
    private string? GetTemplateString(CalculationTemplateId id)
    {
        var resourceName = TemplateResourceName((string)id);
        return GetResourceString(resourceName);
    }
    
    private string? GetMetadataString(CalculationTemplateId id)
    {
        var resourceName = MetadataResourceName(id);
        return GetResourceString(resourceName);
    }
    
    private string? GetResourceString(string resourceName)
    {
        var assembly = GetType().Assembly;
        // A name with no matching resource gives null rather than an exception.
        if (assembly.HasEmbeddedResourceString(resourceName)) return assembly.GetEmbeddedResourceString(resourceName);
        return null;
    }
}
