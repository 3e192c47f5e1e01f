/*
 * Checks that adding the same calculation to a model twice leaves a single weak reference carrying
 * the calculation's id. A hand-written type-info manager is installed first. Its type and name
 * lookups return NullResourceTypeInfo, and its hierarchy checks throw, so any use of them would
 * fail the test.
 */
using GarmeFen.Core.Resources;
using ObmeDor.UI.Resources;
using Pelvazo.Query.QueryParts;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class ModelResourceReferencedCalculationTests
    {
        // A calculation the model references (AddCalculationReferencesToModel's path) is held weakly, by its id, once.
        [Fact]
        public void A_referenced_calculation_is_held_weakly_by_id_once()
        {
            // This is a static setting, so it stays installed for later tests in the same process.
            ResourceTypeInfoManager.Instance = new AnyTypes();
            var model = new ModelResource();
            var calculation = new PelvazoCalculatedMember();

            model.AddReferencedCalculation(calculation);
            // This second add is a duplicate; Assert.Single below proves it adds no further
            // reference.
            model.AddReferencedCalculation(calculation);

            var reference = Assert.Single(model.ReferencedCalculations);
            Assert.Equal(calculation.Id, reference.Id);
            Assert.Equal(ResourceReferenceType.Weak, reference.ReferenceType);
        }

        // Resource's constructor reads only the type's schema version.
        class AnyTypes : IResourceTypeInfoManager
        {
            public System.Collections.Generic.IEnumerable<System.Type> ResourceTypes => new System.Type[0];
            public ResourceTypeInfo GetTypeInfo(System.Type type) => new NullResourceTypeInfo();
            /// <summary>
            /// Returns null for every name.
            /// </summary>
            public System.Type GetType(string resourceTypeName) => null;
            public ResourceTypeInfo GetTypeInfo(string resourceTypeName) => new NullResourceTypeInfo();
            public bool CanBeChildOf(Resource c, Resource p) => throw new System.NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, ResourceProperties p) => throw new System.NotSupportedException();
            public bool CanBeChildOf(ResourceProperties c, System.Collections.Generic.IEnumerable<ResourceProperties> p) => throw new System.NotSupportedException();
            public bool CanBeDescendantOf(string c, string p) => throw new System.NotSupportedException();
        }
    }
}
