/*
 * Base for query parts that point at another part by Guid instead of holding it. SetReference
 * records the target's Guid, a clone of its name and copies of its three dimensionality lists.
 * These snapshots stay fixed until SetReference runs again. GetBaseReference searches a
 * caller-supplied collection for that Guid. UpdateName and UpdateDescription use it to pull the
 * target's current name and description.
 */
namespace Pelvazo.Query.QueryParts;

[Serializable]
public abstract class ReferenceQueryPart : QueryObjectBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected abstract string BrokenReferenceText { get; }

    public override List<string> Dimensionality => _dimensionality;

    public override List<string> CurrentMemberDimensionality => _currentMemberDimensionality;

    public override List<string> DynamicDimensionality => _dynamicDimensionality;

    /// <summary>
    /// Readonly, so Dimensionality keeps returning the same list instance, which SetReference
    /// refills in place.
    /// </summary>
    private readonly List<string> _dimensionality = [];
    private readonly List<string> _currentMemberDimensionality = [];
    private readonly List<string> _dynamicDimensionality = [];
    public System.Guid ReferenceId { get; set; }

    public LocalizableString ReferenceNameSnapshot { get; set; }

    public override void UpdateName(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
    {
        // A name is only filled in when this part has none, so an existing name is kept. A null
        // collection skips the update.
        if (Name.IsNullOrEmpty() && queryParts != null)
        {
            var reference = GetBaseReference(queryParts);
            reference.UpdateName(cubeDef, queryParts);
            // If the target has no name, a schema-part target falls back to its cube object
            // caption. Otherwise name stays null and Name is left unchanged.
            var name = reference.Name ?? reference.IfIs<ISchemaPart, LocalizableString>(sp => sp.CubeObjectCaption);
            if (name != null)
                Name = name.Clone();
        }
    }

    public override void UpdateDescription(ICubeDefinition cubeDef, IEnumerable<IQueryPart> queryParts)
    {
        if (queryParts != null)
        {
            var reference = GetBaseReference(queryParts);
            reference.UpdateDescription(cubeDef, queryParts);
            // Overwritten on every call; it becomes null when the target has no description.
            Description = reference.Description?.Clone();
        }
    }

    public override bool IsRenamable => false;

    public IQueryPart GetBaseReference(IEnumerable<IQueryPart> queryParts)
    {
        // With no collection to search, null is returned instead of an exception. GetReference in
        // subclasses then returns null as well.
        if (queryParts == null)
        {
            return null;
        }
        var queryPart = QueryPart.FindQueryPart(queryParts, ReferenceId);
        if (queryPart == null)
        {
            // The exception carries this referencing part's Guid, not the missing ReferenceId. Its
            // message text comes from the subclass.
            var brokenReferenceException = new QueryPartDiagnosisException(Guid, "Broken " + GetType().Name + " reference", BrokenReferenceText)
            {
                ErrorCode = OlapErrorCode.QueryPartReferenceNotFound
            };

            throw brokenReferenceException;
        }
        return queryPart;
    }

    public void SetReference(IQueryPart queryPart)
    {
        ReferenceId = queryPart.Guid;
        ReferenceNameSnapshot = queryPart.Name?.Clone();
        // Each list is cleared before refilling, so pointing at a new target replaces the old
        // dimensionality rather than appending to it.
        _dimensionality.Clear();
        _dimensionality.AddRange(queryPart.Dimensionality);

        _dynamicDimensionality.Clear();
        _dynamicDimensionality.AddRange(queryPart.DynamicDimensionality);

        _currentMemberDimensionality.Clear();
        _currentMemberDimensionality.AddRange(queryPart.CurrentMemberDimensionality);
    }

    [ForXmlSerializationOnly]
    protected ReferenceQueryPart() { }

    protected ReferenceQueryPart(IQueryPart reference) : this()
    {
        SetReference(reference);
    }
}
