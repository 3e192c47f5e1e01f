// Moved here from src/Charts/GarmeFen.Presentation.cs (the interface file of many namespaces, kept out for its
// pivot-table and chart types), so the dimension tree's connection manager builds on its own.
namespace GarmeFen.Presentation.DimensionTree {
    public interface IDimensionTreeConnectionManager {
        /// <summary>
        /// Connections are looked up by an integer hash code.
        /// </summary>
        global::GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo CubeConnection(int hashCode);
        /// <summary>
        /// Usage is released per owner key and hash code, so each owner must deregister the hash
        /// codes it registered under its own key.
        /// </summary>
        void DeregisterConnectionUsage(string ownerKey, int hashCode);
    }
}
