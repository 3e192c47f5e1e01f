/*
 * Serializable hierarchy metadata on the unique-name cube object base: name, display folder,
 * owning dimension, origin, default member, time and rollup flags, all-level flag, level count and
 * ordering settings. The main constructor fills them all; the parameterless one leaves them at
 * defaults for XML deserialization, which then uses the setters. Key builds a bare instance that
 * carries only a unique name, through a private subclass.
 */
namespace Pelvazo.CubeModel {
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.Query.CubeModel;

    [Serializable]
    public class PelvazoHierarchy : PelvazoUniqueNameCubeObject<IPelvazoHierarchy>,
                                IPelvazoHierarchy {
        private string _name;
        private string _displayFolder;
        /// <summary>
        /// Starts as UserHierarchy, so an instance from the parameterless constructor or from Key
        /// reports that origin until a value is set.
        /// </summary>
        private PelvazoHierarchyOrigin _hierarchyOrigin = PelvazoHierarchyOrigin.UserHierarchy;
        private string _defaultMember;
        private bool _isTimeDimension;
        private bool _hasCustomRollup;
        private bool _hasAllLevel;
        private int _levelCount;
        private string _orderByProperty;

        [ForXmlSerializationOnly]
        public PelvazoHierarchy() {
        }

        /// <summary>
        /// uniqueName, caption and description go to the base; orderByAttribute is optional and
        /// defaults to null. No argument is checked.
        /// </summary>
        public PelvazoHierarchy(string uniqueName, string name, string caption, string description, string displayFolder, string dimensionUniqueName,
                            PelvazoHierarchyOrigin hierarchyOrigin, string defaultMember,
                            bool isTimeDimension, bool hasCustomRollup, bool hasAllLevel, int levelCount, string orderByProperty,  string orderByAttribute = null) : base(uniqueName, caption, description) {
            Name = name;
            DisplayFolder = displayFolder;
            DimensionUniqueName = dimensionUniqueName;
            HierarchyOrigin = hierarchyOrigin;
            DefaultMember = defaultMember;
            IsTimeDimension = isTimeDimension;
            HasCustomRollup = hasCustomRollup;
            HasAllLevel = hasAllLevel;
            LevelCount = levelCount;
            OrderByProperty = orderByProperty;
            // OrderByAttribute has no setter, so this constructor is the only place it gets a
            // value; the parameterless constructor and Key leave it null.
            OrderByAttribute = orderByAttribute;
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

        public string DisplayFolder {
            get {
                return _displayFolder;
            }
            [ForXmlSerializationOnly]
            set {
                _displayFolder = value;
            }
        }

        /// <summary>The display folder under the name the dimension tree's folder grouping reads (IDisplayedInFolder).</summary>
        public string DisplayFolderPath => DisplayFolder;

        /// <summary>
        /// Has an ordinary public setter, so it can change after construction.
        /// </summary>
        public string DimensionUniqueName { get; set; }

        public PelvazoHierarchyOrigin HierarchyOrigin {
            get {
                return _hierarchyOrigin;
            }
            [ForXmlSerializationOnly]
            set {
                _hierarchyOrigin = value;
            }
        }

        /// <summary>
        /// The unique name of the default member of this Hierarchy.
        /// </summary>
        public string DefaultMember {
            get {
                return _defaultMember;
            }
            [ForXmlSerializationOnly]
            set {
                _defaultMember = value;
            }
        }

        public bool IsTimeDimension {
            get {
                return _isTimeDimension;
            }
            [ForXmlSerializationOnly]
            set {
                _isTimeDimension = value;
            }
        }

        public bool HasCustomRollup {
            get {
                return _hasCustomRollup;
            }
            [ForXmlSerializationOnly]
            set {
                _hasCustomRollup = value;
            }
        }

        public bool HasAllLevel {
            get {
                return _hasAllLevel;
            }
            [ForXmlSerializationOnly]
            set {
                _hasAllLevel = value;
            }
        }

        public int LevelCount {
            get {
                return _levelCount;
            }
            [ForXmlSerializationOnly]
            set {
                _levelCount = value;
            }
        }

        public string OrderByProperty {
            get {
                return _orderByProperty;
            }
            [ForXmlSerializationOnly]
            set {
                _orderByProperty = value;
            }
        }

        public string OrderByAttribute { get; }

        /// <summary>
        /// Set by neither constructor; false until assigned.
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        /// Returns an instance with only UniqueName set; the name, caption, folders, flags and
        /// level count stay at their defaults, so it carries the identity and nothing else.
        /// </summary>
        public static IPelvazoHierarchy Key(string uniqueName) {
            return new PelvazoHierarchyKey(uniqueName);
        }

        private class PelvazoHierarchyKey : PelvazoHierarchy {
            public PelvazoHierarchyKey(string uniqueName) {
                // Runs after the parameterless PelvazoHierarchy constructor, then sets the unique
                // name through the base class property.
                base.UniqueName = uniqueName;
            }
        }
    }
}
