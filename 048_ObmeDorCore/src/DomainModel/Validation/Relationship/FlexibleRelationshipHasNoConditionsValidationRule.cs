/*
 * Fails a flexible relationship whose root clause group yields no clauses; the message names the
 * relationship by its default-culture name.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Filter;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class FlexibleRelationshipHasNoConditionsValidationRule : IValidationRule
    {
        private readonly IFlexibleRelationship _relationship;

        public FlexibleRelationshipHasNoConditionsValidationRule(IValidationContext validationContext, IFlexibleRelationship relationship)
        {
            _relationship = relationship;
            ValidationContext = validationContext;
        }

        public Enum Code => ValidationCode.FlexibleRelationshipHasNoClause;

        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        public IStringFormatArguments MessageArguments => new StringFormatArguments(_relationship.Name.DefaultCultureValue);

        /// <summary>
        /// Any stops at the first clause, so only emptiness matters. The clauses' content is not
        /// examined, and the result is never null.
        /// </summary>
        public Boolean? Validate() =>
            _relationship.RootClauseGroup.Clauses().Any();
    }
}
