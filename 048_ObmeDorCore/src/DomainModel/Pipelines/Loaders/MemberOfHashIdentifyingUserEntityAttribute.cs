using System;

namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// Marks a member whose value is part of the hash that identifies what the user entered (a data
/// entry column's name, a partition column's name); the other members don't take part.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field)]
public sealed class MemberOfHashIdentifyingUserEntityAttribute : Attribute
{
}
