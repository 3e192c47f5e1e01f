/*
 * Resolves the relationship rule set, the validator and the message builder from the real
 * container. It checks both the code and the formatted text reported for a reference relationship
 * whose referenced dimension is gone. The relationship goes through a Customer relationship whose
 * primary-key reference is valid. For the missing dimension, only its last known name, Country, is
 * left.
 */
using System.Linq;
using System.Threading;
using Moq;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Relationship;
using Pelvazo.Collections;
using Xunit;

namespace ObmeDor.Core.Tests;

/// <summary>
/// The relationship rule set and the validator as the container builds them; a reference relationship whose
/// referenced dimension was deleted is reported with its rule's message (048's ValidationCodeText).
/// </summary>
public class RelationshipMessageTests
{
    [Fact]
    public void A_reference_relationship_whose_referenced_dimension_is_gone_is_reported_with_its_message()
    {
        var builder = ModellerContainer.Builder();
        builder.RegisterInstance(Mock.Of<IReadOnlyModel>());
        builder.RegisterInstance(Mock.Of<ISystemSettingsStore>(s => s.GetSetting(It.IsAny<ISetting>()) == "1"));
        builder.RegisterInstance(Mock.Of<INameChecker>()); // 068 registers the model server's name checker
        var container = builder.Build();

        var customer = Mock.Of<ICubeRelationship>(r => r.PrimaryKeyReference == Mock.Of<IPipelineReference>(p => p.IsValid && p.Name == "Customer"));
        var relationship = Mock.Of<IReferenceRelationship>(r => r.IntermediateDimension == Maybe.From<IRelationship>(customer) &&
            r.ReferencedDimension == Maybe.None<IRelationship>() && r.LastKnownReferencedDimensionName == Maybe.From("Country"));
        // The rules are produced for this one relationship and then wrapped in a RuleSet for the
        // validator.
        var rules = container.Resolve<RelationshipRuleSet>().GetRules(new ValidationContext(), relationship).ToArray();

        // Exactly one result is expected, because the intermediate dimension is present and only
        // the referenced one is missing.
        var result = Assert.Single(container.Resolve<IValidator>().Validate(new RuleSet(rules), CancellationToken.None).ToList());

        Assert.Equal(ValidationCode.DimensionRelationshipDoesNotExist, result.Code);
        // The message takes the referenced dimension from its last known name and the intermediate
        // one from its reference's Name.
        Assert.Equal("The referenced dimension 'Country' of the reference relationship through 'Customer' no longer exists.",
            container.Resolve<IValidationLogPropertiesBuilder>().GetFormattedMessage(result));
    }
}
