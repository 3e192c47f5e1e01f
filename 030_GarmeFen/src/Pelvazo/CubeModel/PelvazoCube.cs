/*
 * Immutable cube record holding a name, a caption and an ADOMD client CubeType, all set once by
 * the constructor and read through get-only properties.
 */
namespace Pelvazo.CubeModel {
    using System;
    using Microsoft.AnalysisServices.AdomdClient;

    public class PelvazoCube : IPelvazoCube {
        public PelvazoCube(string name, string caption, CubeType type) {
            _name = name;
            _caption = caption;
            _type = type;
        }

        public string Name {
            get {
                return _name;
            }
        }

        public string Caption {
            get {
                return _caption;
            }
        }

        public CubeType Type {
            get {
                return _type;
            }
        }

        /// <summary>
        /// Declared after the properties but assigned only in the constructor; readonly keeps them
        /// fixed afterwards.
        /// </summary>
        private readonly CubeType _type;
        private readonly string _name;
        private readonly string _caption;
    }
}
