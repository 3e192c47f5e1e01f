// Moved here from src/Charts/GarmeFen.Presentation.cs (the interface file of many namespaces), so the perspective
// providers' interfaces build on their own.
using System.Collections.Generic;

namespace GarmeFen.Presentation.CubeConfiguration {
    /// <summary>
    /// Supplies a cube connection's perspectives in the client form, as ClientPerspective objects.
    /// </summary>
    public interface ICubeConfigurationPerspectivesProvider {
        IEnumerable<GarmeFen.Presentation.CubeConfiguration.ClientPerspective> Get(global::GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo connection);
    }
    
    /// <summary>
    /// A view state that carries the configured cube it works on, alongside the base view state
    /// members.
    /// </summary>
    public interface ICubeConfigurationViewState : global::Pelvazo.Web.Core.Resources.IViewState {
        global::Pelvazo.Query.Connections.IConfiguredCube Cube { get; }
    }
    
    /// <summary>
    /// Builds client perspectives from user module annotations, given the cube definition they
    /// belong to.
    /// </summary>
    public interface ICubeModulePerspectivesBuilder {
        IEnumerable<GarmeFen.Presentation.CubeConfiguration.ClientPerspective> Build(IEnumerable<global::Pelvazo.Olap.Amo.IUserModuleAnnotationInfo> modules, global::Pelvazo.Query.CubeModel.ICubeDefinition cubeDefinition);
    }
    
    public interface ICubeModulePerspectivesProvider {
        IEnumerable<GarmeFen.Presentation.CubeConfiguration.ClientPerspective> Get(global::GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo connection);
    }
    
    public interface IPerspectiveConverter {
        GarmeFen.Presentation.CubeConfiguration.ClientPerspective BuildClientPerspective(global::Pelvazo.Query.Connections.IPerspective perspective);
        /// <summary>
        /// The client-to-server direction creates the perspective through IPerspectiveFactory under
        /// the client's id, sets the caption only when the client sent one, and keeps only the
        /// hidden unique names the cube definition still resolves, dropping the rest.
        /// </summary>
        Pelvazo.Query.Connections.IPerspective BuildServerPerspective(GarmeFen.Presentation.CubeConfiguration.ClientPerspective clientPerspective, global::Pelvazo.Query.CubeModel.ICubeDefinition cubeDefinition);
    }
    
    public interface IPerspectiveFactory {
        /// <summary>
        /// Creates the server perspective for the given id; BuildServerPerspective then fills in
        /// its caption and hidden sets.
        /// </summary>
        global::Pelvazo.Query.Connections.IPerspective Create(global::System.Guid id);
    }
    
    public interface IPerspectivePopulator {
        void EnsurePerspectivesPopulated(global::Pelvazo.Query.Connections.IConfiguredCube cube);
    }
}
