/*
 * Checks DimensionTreeToModellerResourceLinker. It maps the cube connection to a model id through
 * ICubeToModelLocator. The current-user locator then passes that id, together with the user from
 * IUserProvider, to the modeller locator, whose model resource gives the result.
 */
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Client.DimensionTree;
using Moq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration;
using ObmeDor.UI.Resources;
using Pelvazo.Query;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class DimensionTreeModellerLinkTests
    {
        // The Web Forms dimension tree links a cube to the modeller's model resource through the modeller's locator,
        // looking the model up as the signed-in user.
        [Fact]
        public void ACubeIsLinkedToItsModelResourceAsTheSignedInUser()
        {
            var modelId = Guid.NewGuid();
            var modelResource = new ResourceProperties { Id = Guid.NewGuid() };
            var user = new User("Ann", "ann", "ann", "ann-id");
            var connection = Mock.Of<ICubeConnectionInfo>();
            // Only the model resource locator has behaviour; it answers for this model id and this
            // same user object, so a lookup with another user gives null.
            var modellerLocator = new CubeObjectToModellerResourceLocator(Mock.Of<ISecureResourceService>(), Mock.Of<IAnalysisServicesCubeIdentifiersGenerator>(),
                Mock.Of<IModelResourceLocator>(l => l.GetModelResourceProperties(modelId, user) == modelResource));

            var linker = new DimensionTreeToModellerResourceLinker(Mock.Of<ICubeToModelLocator>(l => l.GetModelId(connection) == modelId),
                new CurrentUserCubeObjectToModellerResourceLocator(modellerLocator, Mock.Of<ISecureResourceService>(), Mock.Of<IUserProvider>(p => p.User == user)));

            // The expected result is the resource's own Id, not the model id.
            Assert.Equal(modelResource.Id, linker.GetModelResourceId(connection));
        }
    }
}
