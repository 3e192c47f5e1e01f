/*
 * Serializable level metadata on the unique-name cube object base: name, level number, owning
 * hierarchy and dimension unique names, and an optional time attribute type. Equality adds a check
 * on top of the base, so levels with an empty unique name never compare equal.
 */
namespace Pelvazo.CubeModel {
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Text;

    [Serializable]
    public class PelvazoLevel : PelvazoUniqueNameCubeObject<IPelvazoLevel>,
                            IPelvazoLevel {
        private string _name;
        private int _levelNumber;
        private string _hierarchyUniqueName;
        private string _dimensionUniqueName;
        /// <summary>
        /// Nullable; no constructor sets it, so it is null until the setter runs.
        /// </summary>
        private TimeAttributeType? _timeAttributeType;

        [ForXmlSerializationOnly]
        public PelvazoLevel() {
        }

        /// <summary>
        /// Even when the base reports equality, a level whose UniqueName is empty returns false,
        /// including when compared with itself.
        /// </summary>
        public override bool Equals(object obj) {
            return base.Equals(obj) && UniqueName.IsNotEmpty();
        }

        public override int GetHashCode() {
            // Left as the base hash; since Equals only narrows the base result, equal levels still
            // share a hash.
            return base.GetHashCode();
        }

        /// <summary>
        /// Sets only the unique name and the hierarchy unique name after the parameterless base
        /// constructor runs; Name, LevelNumber and DimensionUniqueName stay at their defaults.
        /// </summary>
        public PelvazoLevel(string uniqueName, string hierarchy) {
            UniqueName = uniqueName;
            HierarchyUniqueName = hierarchy;
        }

        public PelvazoLevel(string uniqueName, string name, string caption, string description, int levelNumber, string hierarchyUniqueName, string dimensionUniqueName) : base(uniqueName, caption, description) {
            Name = name;
            LevelNumber = levelNumber;
            HierarchyUniqueName = hierarchyUniqueName;
            DimensionUniqueName = dimensionUniqueName;
        }

        public string Name {
            get {
                return _name;
            }
            [ForXmlSerializationOnly]
            set {
                _name = value;
            }
        }

        public int LevelNumber {
            get {
                return _levelNumber;
            }
            [ForXmlSerializationOnly]
            set {
                _levelNumber = value;
            }
        }

        public string HierarchyUniqueName {
            get {
                return _hierarchyUniqueName;
            }
            [ForXmlSerializationOnly]
            set {
                _hierarchyUniqueName = value;
            }
        }

        public string DimensionUniqueName {
            get {
                return _dimensionUniqueName;
            }
            [ForXmlSerializationOnly]
            set {
                _dimensionUniqueName = value;
            }
        }

        public TimeAttributeType? TimeAttributeType {
            get {
                return _timeAttributeType;
            }
            [ForXmlSerializationOnly]
            set {
                _timeAttributeType = value;
            }
        }
    }
}
