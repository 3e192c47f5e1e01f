/*
 * Reports an error for a lookup whose path contains relationship references that are no longer
 * valid. Validate stores the failing path parts. The message arguments then list the last known
 * primary-key name of each one after the lookup's display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.DomainModel.Validation;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal class LookupRelationshipReferencesExistsValidationRule : IValidationRule
    {
        private readonly IHydratedLookupSettings _settings;

        public LookupRelationshipReferencesExistsValidationRule(IValidationContext validationContext, IHydratedLookupSettings settings)
        {
            _settings = settings;
            ValidationContext = validationContext;
        }

        public Enum? Code => ValidationCode.LookupMissingRelationship;
        public IValidationContext ValidationContext { get; }
        public Severity Severity => Severity.Error;
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_settings.Name.Display)
                .Add(_unresolvedDependencies.Select(d => d.RelationshipReference.LastKnownState.PrimaryKey.Name).Join(", "));

        /// <summary>
        /// Only Validate assigns this, and MessageArguments reads it without a null check, so
        /// Validate must run before the message is built.
        /// </summary>
        private IReadOnlyList<ILookupPathPart>? _unresolvedDependencies;

        public bool? Validate()
        {
            // ToList fixes the failing parts, so the message names exactly the parts that decided
            // this result.
            _unresolvedDependencies = UnresolvedDependencies().ToList();
            return _unresolvedDependencies.None();
        }

        private IEnumerable<ILookupPathPart> UnresolvedDependencies() => _settings.LookupPath.Where(p => !p.RelationshipReference.IsValid);
    }
}
