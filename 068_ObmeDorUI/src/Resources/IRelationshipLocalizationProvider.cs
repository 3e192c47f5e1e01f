/*
 * Yields LocalizableString values for relationship domain objects, with one overload each for
 * cube, many-to-many and reference relationships; C# picks the overload from the argument's
 * compile-time type.
 */
using System.Collections.Generic;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources
{
    public interface IRelationshipLocalizationProvider
    {
        IEnumerable<LocalizableString> LocalizableStrings(ICubeRelationship domainObject);
        IEnumerable<LocalizableString> LocalizableStrings(IManyToManyRelationship domainObject);
        IEnumerable<LocalizableString> LocalizableStrings(IReferenceRelationship domainObject);
    }
}
