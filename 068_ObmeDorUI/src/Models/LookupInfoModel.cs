/*
 * Describes nodes of a lookup tree. Each node is either a column or a relationship, reached along
 * a path of parent Guids. A node's tree id is that path followed by its own id, joined with the
 * delimiter, and its parent id is the path alone. A relationship node with an empty path gives
 * null as its parent id and acts as a root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using Pelvazo.Text;

namespace ObmeDor.UI.Models;

[UsedInTypeScript]
public abstract class LookupInfoModel
{
    protected const string Delimiter = ";";

    public abstract string TreeId { get; }
    [CanBeNull]
    public abstract string TreeParentId { get; }
    public abstract string TreeName { get; }
    public abstract bool IsPopulated { get; }
    public abstract LookupInfoModelType Kind { get; }
}

[UsedInTypeScript]
public class ColumnLookupInfoModel : LookupInfoModel
{
    private IColumn _column;
    private readonly List<Guid> _parents;

    /// <summary>
    /// Copies the path into a list right away, so later changes to the caller's sequence do not
    /// reach the node; a null path throws here, while the relationship node treats null as empty.
    /// </summary>
    public ColumnLookupInfoModel(IColumn column, IEnumerable<Guid> parentPath, bool isPreviouslyLookedUp, ColumnId masterId)
    {
        _column = column;
        _parents = parentPath.ToList();
        MasterId = masterId.Value;
        ColumnId = _column.Id.Value;

        IsPreviouslyLookedUp = isPreviouslyLookedUp;
    }

    public string MasterId { get; private set; }
    public string ColumnId { get; private set; }

    public override string TreeId => _parents.Select(p => p.ToString()).Append(_column.Id.Value).Join(Delimiter);
    [CanBeNull]
    public override string TreeParentId => _parents.Join(Delimiter);
    public override string TreeName => ColumnName(_column);
    public override bool IsPopulated => true;
    public override LookupInfoModelType Kind => LookupInfoModelType.Column;
    /// <summary>
    /// True for any column whose id differs from the master id passed in; the master column itself
    /// gives false.
    /// </summary>
    public bool IsFollower => ColumnId != MasterId;

    /// <summary>
    /// Each read builds a new object with a fresh random Guid as its Id, so two reads give
    /// different ids.
    /// </summary>
    public LookupInfo LookupInfo =>
        new()
        {
            Id = Guid.NewGuid().ToString(),
            Path = _parents.ToArray(),
            ColumnName = _column.Name.Display
        };

    public bool IsPreviouslyLookedUp { get; private set; }

    /// <summary>
    /// Uses the display name alone when it doubles as the database name; otherwise it appends the
    /// database name, so display "Amount" with database "AMT" gives "Amount (AMT)".
    /// </summary>
    private static string ColumnName(IColumn column) =>
        column.Name.ShouldUseDisplayForDatabase
            ? column.Name.Display
            : $"{column.Name.Display} ({column.Name.Database})";
}


[UsedInTypeScript]
public class RelationshipLookupInfoModel : LookupInfoModel
{
    private readonly IRelationship _relationship;
    private readonly List<Guid> _parents = new();

    public RelationshipLookupInfoModel(IRelationship relationship, IEnumerable<Guid> parentPath, bool hasSelectedChildren, bool isEligible)
    {
        _relationship = relationship;

        if (parentPath is not null)
        {
            _parents.AddRange(parentPath);
        }

        HasSelectedChildren = hasSelectedChildren;
        IsEligible = isEligible;
    }

    public override string TreeId => _parents.Append(_relationship.Id).Join(Delimiter);

    [CanBeNull]
    public override string TreeParentId => _parents.Any() ? _parents.Join(Delimiter) : null;

    public override string TreeName => RelationshipNameInTree(_relationship);

    /// <summary>
    /// Root relationships, which have an empty path, and ineligible ones count as populated; only
    /// an eligible nested relationship does not.
    /// </summary>
    public override bool IsPopulated => _parents.None() || !IsEligible;

    public override LookupInfoModelType Kind => LookupInfoModelType.Relationship;

    public Guid[] NodePath => _parents.Append(_relationship.Id).ToArray();

    public bool HasSelectedChildren { get; private set; }

    public bool IsEligible { get; private set; }

    /// <summary>
    /// Uses the display name of the relationship's resolved primary key, adding the relationship's
    /// own name in parentheses unless it is the default relationship.
    /// </summary>
    private static string RelationshipNameInTree(IRelationship relationship)
    {
        var name = relationship.ResolvePrimaryKey().Name.Display.DefaultCultureValue;

        return relationship.IsDefaultRelationship
            ? name
            : $"{name} ({relationship.Name.DefaultCultureValue})";
    }
}
