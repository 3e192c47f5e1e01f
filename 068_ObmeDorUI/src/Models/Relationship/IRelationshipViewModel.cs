/*
 * Common relationship view model: a fixed Guid id, with an editable name, description and
 * relationship kind.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Relationship
{
    [UsedInTypeScript]
    public interface IRelationshipViewModel
    {
        Guid Id { get; }

        string Name { get; set; }

        string Description { get; set; }

        RelationshipType Kind { get; set; }
    }
}
