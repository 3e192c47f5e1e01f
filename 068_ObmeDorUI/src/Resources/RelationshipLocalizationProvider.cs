/*
 * Lists the localizable texts of pipeline relationships, with one overload per relationship kind.
 * Cube and reference relationships yield their name and then their description, unless they are
 * the default relationship. Many-to-many relationships yield nothing.
 */
using System.Collections.Generic;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] {typeof(IRelationshipLocalizationProvider)})]
    internal class RelationshipLocalizationProvider : IRelationshipLocalizationProvider
    {
        public IEnumerable<LocalizableString> LocalizableStrings(ICubeRelationship domainObject)
        {
            // A default relationship contributes no texts, so the caller gets an empty sequence.
            if (domainObject.IsDefaultRelationship)
                yield break;

            yield return domainObject.Name;
            yield return domainObject.Description;
        }

        public IEnumerable<LocalizableString> LocalizableStrings(IManyToManyRelationship domainObject)
        {
            yield break;
        }

        public IEnumerable<LocalizableString> LocalizableStrings(IReferenceRelationship domainObject)
        {
            if (domainObject.IsDefaultRelationship)
                yield break;

            yield return domainObject.Name;
            yield return domainObject.Description;
        }
    }
}
