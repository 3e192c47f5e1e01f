/*
 * Builds client perspectives from the annotated modules of a user model. Get first asks the
 * annotation provider for the connection's model info and returns an empty result early when that
 * model has no annotations. Otherwise it gets the cube definition for the same connection and
 * passes the modules and that definition to the perspectives builder.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap;
using Pelvazo.Olap.Amo;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Presentation.CubeConfiguration
{
    [InstancePerDependency(As = new[] { typeof(ICubeModulePerspectivesProvider) })]
    public class CubeModulePerspectivesProvider : ICubeModulePerspectivesProvider
    {
        private readonly IUserModelAnnotationInfoProvider userModelAnnotationInfoProvider;
        private readonly ICubeDefinitionFactory cubeDefinitionFactory;
        private readonly ICubeModulePerspectivesBuilder perspectivesBuilder;

        public CubeModulePerspectivesProvider(IUserModelAnnotationInfoProvider userModelAnnotationInfoProvider, ICubeDefinitionFactory cubeDefinitionFactory, ICubeModulePerspectivesBuilder perspectivesBuilder)
        {
            this.userModelAnnotationInfoProvider = userModelAnnotationInfoProvider;
            this.cubeDefinitionFactory = cubeDefinitionFactory;
            this.perspectivesBuilder = perspectivesBuilder;
        }

        public IEnumerable<ClientPerspective> Get(ICubeConnectionInfo connection)
        {
            var userModelInfo = userModelAnnotationInfoProvider.GetModelInfo(connection);
            if(!userModelInfo.HasAnnotations)
            {
                // Returning before BuildPerspectives means the cube definition factory is never
                // called for a model without annotations.
                return new ClientPerspective[0];
            }                
             
            return BuildPerspectives(connection, userModelInfo);
        }

        // The same connection supplies both the model info and the cube definition, so the modules
        // are built against that connection's cube.
        private IEnumerable<ClientPerspective> BuildPerspectives(ICubeConnectionInfo connection, IUserModelAnnotationInfo modelInfo)
        {
            var cubeDef = cubeDefinitionFactory.GetCubeDef(connection);
            return perspectivesBuilder.Build(modelInfo.Modules, cubeDef);
        }
    }
}
