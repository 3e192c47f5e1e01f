/*
 * Error rule checking that a relationship's default-culture name is not shared with other
 * relationships in the pipeline, counting ordinary and many-to-many relationships together.
 */
using System;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Validation.Relationship;

internal class RelationshipNameUniqueValidationRule : IValidationRule
{
    #region Constructors

    public RelationshipNameUniqueValidationRule(IValidationContext validationContext, ILocalizableString relationshipName)
    {
        _relationshipName = relationshipName;
        ValidationContext = validationContext;
    }

    #endregion

    #region Fields

    private readonly ILocalizableString _relationshipName;

    #endregion

    #region Public Properties

    public Enum Code => ValidationCode.DuplicateRelationshipNames;
    public IValidationContext ValidationContext { get; }
    public Severity Severity => DomainModel.Validation.Severity.Error;

    public IStringFormatArguments MessageArguments
    {
        get { return new StringFormatArguments(_relationshipName.DefaultCultureValue); }
    }

    #endregion

    #region Public Methods

    public bool? Validate()
    {
        // Names from both collections are pooled and compared to this one ignoring case, so
        // "Sales" and "sales" count as two matches; IsSingular then decides the result on the
        // matching names.
        return ValidationContext.Pipeline.AllRelationships.Select(r => r.Name.DefaultCultureValue)
            .Concat(ValidationContext.Pipeline.ManyToManyRelationships.Select(r => r.Name.DefaultCultureValue))
            .Where(name => name.EqualsIgnoreCase(_relationshipName.DefaultCultureValue))
            .IsSingular();
    }

    #endregion
}
