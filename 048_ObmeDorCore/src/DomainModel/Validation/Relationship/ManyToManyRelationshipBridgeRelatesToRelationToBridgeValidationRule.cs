/*
 * Checks that the bridge pipeline has a cube relationship whose primary key is the
 * relation-to-bridge pipeline. If either reference is invalid, it returns null, leaving missing
 * pipelines to the existence rules in the same rule set.
 */
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Collections.Trees;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    internal class ManyToManyRelationshipBridgeRelatesToRelationToBridgeValidationRule : IValidationRule
    {
        private readonly IManyToManyRelationship _relationship;
        private readonly IPipelineReference _relationToBridge;
        private readonly IPipelineReference _bridge;

        public ManyToManyRelationshipBridgeRelatesToRelationToBridgeValidationRule(
            IValidationContext validationContext, 
            IManyToManyRelationship relationship,
            IPipelineReference relationToBridge,
            IPipelineReference bridge)
        {
            _relationship = relationship;
            _relationToBridge = relationToBridge;
            _bridge = bridge;
            ValidationContext = validationContext;
        }

        public System.Enum Code => ValidationCode.BridgeDoesNotRelateToRelationToBridgePipeline;
        
        public IValidationContext ValidationContext { get; }

        public Severity Severity => Severity.Error;

        /// <summary>
        /// Arguments, in order: the relationship name, the relation-to-bridge display name and the
        /// bridge display name. Both references are resolved here.
        /// </summary>
        public IStringFormatArguments MessageArguments =>
            new StringFormatArguments(_relationship.Name.DefaultCultureValue)
                .Add(_relationToBridge.Resolve().Name.Display.DefaultCultureValue)
                .Add(_bridge.Resolve().Name.Display.DefaultCultureValue);

        public bool? Validate()
        {
            if (!_relationToBridge.IsValid)
            {
                return null;
            }

            if (!_bridge.IsValid)
            {
                return null;
            }

            // Pipelines are compared by Id, not by reference.
            var relationToBridgeId = _relationToBridge.Resolve().Id;

            // For each cube relationship on the bridge, this yields the id of its primary key when
            // it resolves and nothing otherwise. Example: the bridge relates to pipelines X and Y
            // and the relation-to-bridge id is Y, so the result is true.
            return _bridge
                .Resolve()
                .CubeRelationships
                .SelectMany(relationship => MaybeEx.Maybe(relationship.ResolvePrimaryKey(), r => r.Id))
                .Contains(relationToBridgeId);
        }
    }
}
