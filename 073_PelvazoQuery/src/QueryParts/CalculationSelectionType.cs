/*
 * Scope a calculation targets: a member alone, with its children, siblings or descendants, or a
 * whole level.
 */
using System.Xml.Serialization;
using Pelvazo.Attributes;
using GarmeFen.Core.Localization;

namespace Pelvazo.Query.QueryParts
{
    public enum CalculationSelectionType
    {
        Member,
        MemberAndChildren,
        MemberAndSiblings,
        MemberAndDescendants,
        Level,
    }
}
