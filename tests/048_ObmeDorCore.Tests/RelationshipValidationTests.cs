/*
 * Checks validation of a reference relationship whose intermediate and referenced dimensions are
 * both missing. It does so first through the Validator directly and then through the job built by
 * ValidationJobFactory. The hand-written ReferenceRelationship keeps only the last known names.
 * The validator gets a degree-of-parallelism setting from a store that answers "1" to every
 * lookup.
 */
using System;
using System.Linq;
using System.Threading;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.DomainModel.Validation.Relationship;
using Pelvazo.Collections;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class RelationshipValidationTests
    {
        /// <summary>
        /// Both dimensions are None, with Customer and Country as their last known names. Id and
        /// Description are null, and the setters do nothing.
        /// </summary>
        private class ReferenceRelationship : IReferenceRelationship
        {
            public RelationshipId Id => null;
            public LocalizableString Name { get; set; }
            public LocalizableString Description => null;
            public Maybe<IRelationship> IntermediateDimension => Maybe.None<IRelationship>();
            public Maybe<string> LastKnownIntermediateDimensionName => Maybe.From("Customer");
            public Maybe<IRelationship> ReferencedDimension => Maybe.None<IRelationship>();
            public Maybe<string> LastKnownReferencedDimensionName => Maybe.From("Country");
            public bool IsDefaultRelationship => false;
            public void SetIntermediateDimension(Maybe<RelationshipId> relationshipId) { }
            public void SetReferencedDimension(Maybe<RelationshipId> relationshipId) { }
        }

        private class SettingsStore : ISystemSettingsStore
        {
            public string GetSetting(ISetting setting) => "1";
            public void RemoveSetting(string key) { }
            public void ChangeSettings(Action<ISettingWriter> doChanges) { }
        }

        [Fact]
        public void BrokenReferenceRelationshipReportsOnlyItsMissingIntermediateDimensionByName()
        {
            var rules = new ReferenceRelationshipRuleSet().GetRules(new ValidationContext(), new ReferenceRelationship()).ToArray();
            var validator = new Validator(Serilog.Core.Logger.None, null, new DegreeOfParallelismSetting(new SettingsStore()));

            // Both dimensions are missing, yet only a single result is expected.
            var result = Assert.Single(validator.Validate(new RuleSet(rules), CancellationToken.None).ToList());

            // The missing intermediate dimension is the one reported, with its last known name as
            // the only message argument.
            Assert.Equal(ValidationCode.IntermediateRelationshipDoesNotExist, result.MessageCode);
            Assert.Equal(Severity.Error, result.Severity);
            // The referenced dimension's name, Country, does not appear in the arguments.
            Assert.Equal(new object[] { "Customer" }, result.MessageArguments);
        }
            /// <summary>
            /// Formats a result as the name of its message code and the context as an empty JSON
            /// object, so the job needs no real message texts.
            /// </summary>
            private class LogProperties : IValidationLogPropertiesBuilder
        {
            public string GetFormattedMessage(IValidationResult result) => result.MessageCode.ToString();
            public string GetValidationContextJson(IValidationContext validationContext) => "{}";
        }

        [Fact]
        public void ValidationJobFailsWithTheBrokenRelationshipAsItsError()
        {
            var rules = new ReferenceRelationshipRuleSet().GetRules(new ValidationContext(), new ReferenceRelationship()).ToArray();
            var validator = new Validator(Serilog.Core.Logger.None, null, new DegreeOfParallelismSetting(new SettingsStore()));
            var factory = new ObmeDor.Core.DomainModel.Processing.ValidationJobFactory(new LogProperties(), validator,
                new ObmeDor.Core.DomainModel.Processing.ValidationTaskFailureContextGenerator());

            // The job validates the rule set and collects the failing results in Errors.
            var job = factory.CreateValidationJob(new RuleSet(rules));
            job.RunAsync(Serilog.Core.Logger.None, CancellationToken.None).Wait();

            // The single error-severity result makes the whole job end in Error.
            Assert.Equal(ObmeDor.Core.Jobs.JobResult.Error, job.Result);
            // The job's only error is the same intermediate-dimension result that the direct
            // validator returned.
            Assert.Equal(ValidationCode.IntermediateRelationshipDoesNotExist, Assert.Single(job.Errors).MessageCode);
        }
    }
}
