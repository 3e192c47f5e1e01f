/*
 * Error rule that reports a relationship whose primary key pipeline defines no analytics keys,
 * naming both the relationship and that pipeline's display name in the message.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

internal class RelationshipPrimaryKeyHasNoLogicalKeysValidationRule : IValidationRule
{
    #region Constructors

    public RelationshipPrimaryKeyHasNoLogicalKeysValidationRule(IValidationContext validationContext, ICubeRelationship relationship)
    {
        _relationship = relationship;
        ValidationContext = validationContext;
    }

    #endregion

    #region Fields

    private readonly ICubeRelationship _relationship;

    #endregion

    #region Public Properties

    public Enum Code => ValidationCode.RelationshipPkHasNoLogicalKeys;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => DomainModel.Validation.Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get
        {
            // The message resolves the primary key again here, separately from Validate, to get
            // its display name.
            IPipeline primaryKey = _relationship.ResolvePrimaryKey();
            return new StringFormatArguments(_relationship.Name.DefaultCultureValue).Add(primaryKey.Name.Display.DefaultCultureValue);
        }
    }

    #endregion

    #region Public Methods

    public bool? Validate()
    {
        // Returns null (not applicable) when the primary key reference is missing or invalid, or
        // when there are no mappings; those cases are left to other rules such as
        // RelationshipHasNoMappingsValidationRule.
        if (_relationship.PrimaryKeyReference == null || !_relationship.PrimaryKeyReference.IsValid) return null;

        if (_relationship.Mappings.None()) return null;

        IPipeline primaryKey = _relationship.ResolvePrimaryKey();
        // Passes when the resolved primary key pipeline has any entries in Analytics.Keys.
        return primaryKey.Analytics.Keys.Any();
    }

    #endregion
}
