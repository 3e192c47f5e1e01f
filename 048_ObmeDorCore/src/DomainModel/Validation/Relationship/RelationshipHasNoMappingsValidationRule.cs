/*
 * Error rule that passes only when a cube relationship has at least one mapping; the message names
 * the relationship by its default-culture name.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

internal class RelationshipHasNoMappingsValidationRule : IValidationRule
{
    #region Constructors

    public RelationshipHasNoMappingsValidationRule(IValidationContext validationContext, ICubeRelationship relationship)
    {
        _relationship = relationship;
        ValidationContext = validationContext;
    }

    #endregion

    #region Fields

    private readonly ICubeRelationship _relationship;

    #endregion

    #region Public Properties

    public Enum Code => ValidationCode.RelationshipHasNoMappings;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => DomainModel.Validation.Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get { return new StringFormatArguments(_relationship.Name.DefaultCultureValue); }
    }

    #endregion

    #region Public Methods

    public bool? Validate()
    {
        // Never returns null, so the rule always applies: an empty Mappings collection gives false
        // and the error is reported.
        return _relationship.Mappings.Any();
    }

    #endregion
}
