/*
 * An ordered collection of sets treated as one query part. Its dimensionality lists are recomputed
 * from the contained sets on every access. DynamicDimensionality groups entries by resolved
 * hierarchy. UpdateName and UpdateDescription do nothing. ShallowCopy builds a new list over the
 * same set objects and keeps the Guid. MergeWith appends another list's sets into this one in
 * place.
 */
namespace Pelvazo.Query.QueryParts;

[Serializable]
[DebuggerDisplay("{Sets.Count} sets")]
[PreviousTypeName("Pelvazo.Olap.Query.SetList, GarmeFen.Resources")]
public class SetList : IQueryPart, IMergable<SetList>
{
    /// <summary>
    /// DefaultValue matches the initializer, so XmlSerializer omits Inline when it is true.
    /// </summary>
    [DefaultValue(true)]
    public bool Inline { get; set; } = true;

    /// <summary>
    /// Each new SetList gets a fresh Guid; ShallowCopy overwrites it with the source's Guid.
    /// </summary>
    public System.Guid Guid { get; set; } = System.Guid.NewGuid();
    public LocalizableString Name { get; set; } = new LocalizableString();
    public LocalizableString Description { get; set; } = new LocalizableString();
    private SerializableUnknownTypeList<ISet> _sets = [];

    [XmlIgnore]
    public IDictionary<string, object> ExtendedProperties { get; } = new Dictionary<string, object>();

    public SetList() { }

    public bool ImplicitlyReferenced { get; set; }
    public bool IsSlicerParameter { get; set; }

    public System.Guid SlicerUniqueId { get; set; }

    public bool IsCubeConcept => false;

    public bool DimensionalityPercolated { get; set; }

    public bool IsExecutable => true;

    public bool MustExecuteForDimensionality => false;
    public bool? IsValid { get; set; }

    public SerializableUnknownTypeList<ISet> Sets 
    {
        get => _sets;
        [ForXmlSerializationOnly]
        set => _sets = value ?? new SerializableUnknownTypeList<ISet>();
    }

    public bool IsRenamable => false;

    public string Caption => Name?.Value;

    /// <summary>
    /// List of all dimensionalities, for all hierarchies that appear in ANY set.
    /// </summary>
    [XmlIgnore]
    public List<string> Dimensionality
        => [.. Sets.SelectMany(s => s.Dimensionality).Distinct()];

    [XmlIgnore]
    public List<string> DynamicDimensionality
    {
        get
        {
            // Shortcut: when no set has any dynamic entry, an empty list is returned without
            // grouping.
            if (!Sets.Any(s => s.DynamicDimensionality.Any()))
                return [];

            // Each hierarchy group contributes one entry: the first entry's preferred hierarchy or
            // token if every entry in the group is dynamic, otherwise null. Example: set A dynamic
            // on Time, set B static on Time, set C dynamic on Geo gives [null, Geo's preferred
            // hierarchy or token].
            var groupedByHierarchy = Sets.SelectMany(QueryPart.DimensionalityDynamism).GroupBy(h => h.ResolvedHierarchy).Select(g => g.All(h => h.IsDynamic) ? g.First().PreferredHierarchyOrToken : null);
            return [.. groupedByHierarchy];
        }
    }

    /// <summary>
    /// Example: sets reporting [Time] and [Time, Geo] give [Time, Geo], in first-seen order.
    /// </summary>
    public List<string> CurrentMemberDimensionality
        => [.. Sets.SelectMany(s => s.CurrentMemberDimensionality).Distinct()];

    public void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts) { }

    public void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts) { }

    public SetList(IEnumerable<ISet> sets) : this()
    {
        Sets.AddRange(sets);
    }

    public SetList(params ISet[] sets) : this()
    {
        Sets.AddRange(sets);
    }

    public T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.SetList(this);

    public virtual bool MissingResources => false;

    public SetList ShallowCopy()
    {
        // The copy holds the same ISet instances and shares the Name object. Description,
        // IsSlicerParameter and SlicerUniqueId are not copied, so the copy keeps its own new empty
        // description and default values.
        var result = new SetList(Sets)
        {
            Inline = Inline, ImplicitlyReferenced = ImplicitlyReferenced, Guid = Guid, Name = Name, 
            DimensionalityPercolated = DimensionalityPercolated, IsValid = IsValid,
        };
        result.ExtendedProperties.Init(ExtendedProperties);
        return result;
    }

    public SetList MergeWith(SetList other)
    {
        // The other list's set objects are added to this one and the other list is left unchanged.
        // Returning this allows chaining.
        Sets.AddRange(other.Sets);
        return this;
    }

    public IEnumerable<ISet> GetSetsWithSingleHierarchy(string hierarchy)
    {
        // Keeps only sets whose dimensionality, reduced by SingleOrDefaultIfMore, equals the given
        // hierarchy string. Where is lazy, so the filter runs on enumeration against the Sets
        // current at that time.
        Func<ISet, bool> predicate = s => s.Dimensionality.SingleOrDefaultIfMore() == hierarchy;
        return Sets.Where(predicate);
    }
}
