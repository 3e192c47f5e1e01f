/*
 * Supplies the rules that check a cube relationship's dimension naming: a uniqueness rule and a
 * pipeline-name collision rule. Both are built with the same two identifier generators, which are
 * held from construction and shared by every rule produced.
 */
using System.Collections.Generic;
using ObmeDor.Core.Analytics.CubeModel;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Relationship
{
    public class CubeRelationshipDimensionNameRuleSet : ICubeRelationshipDimensionNameRuleSet
    {
        private readonly ICubeIdentifiersGenerator _cubeIdentifiersGenerator;
        private readonly ICubeModelIdentifiersGenerator _cubeModelIdentifiersGenerator;

        public CubeRelationshipDimensionNameRuleSet(ICubeIdentifiersGenerator cubeIdentifiersGenerator,
            ICubeModelIdentifiersGenerator cubeModelIdentifiersGenerator)
        {
            _cubeIdentifiersGenerator = cubeIdentifiersGenerator;
            _cubeModelIdentifiersGenerator = cubeModelIdentifiersGenerator;
        }

        /// <summary>
        /// An iterator: rules are created lazily, uniqueness first and then collision, and each
        /// enumeration creates fresh instances.
        /// </summary>
        public IEnumerable<IValidationRule> GetRules(IValidationContext validationContext, ICubeRelationship relationship)
        {
            yield return new CubeRelationshipDimensionNameUniqueValidationRule(validationContext, relationship, _cubeIdentifiersGenerator, _cubeModelIdentifiersGenerator);
            yield return new RelationshipPipelineNameCollisionValidationRule(validationContext, relationship, _cubeIdentifiersGenerator, _cubeModelIdentifiersGenerator);
        }
    }
}
