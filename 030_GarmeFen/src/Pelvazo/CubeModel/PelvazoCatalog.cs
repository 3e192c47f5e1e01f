/*
 * Immutable catalog record holding a name and a caption set once by the constructor.
 */
namespace Pelvazo.CubeModel {
    public class PelvazoCatalog : IPelvazoCatalog {
        public PelvazoCatalog(string name, string caption) {
            Name = name;
            Caption = caption;
        }

        public string Name { get; }

        public string Caption { get; }
    }
}
