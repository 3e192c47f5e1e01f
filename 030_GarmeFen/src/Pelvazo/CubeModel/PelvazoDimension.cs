/*
 * Serializable dimension metadata built on the unique-name cube object base, which receives the
 * unique name, caption and description, while this class keeps the name, master name, default
 * hierarchy and type string. The properties have setters so that XML deserialization can fill an
 * instance made by the parameterless constructor.
 */
namespace Pelvazo.CubeModel {
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.Query.CubeModel;

    [Serializable]
    public class PelvazoDimension : PelvazoUniqueNameCubeObject<IPelvazoDimension>,
                                IPelvazoDimension {
        private string _name;
        private string _masterName;
        private string _defaultHierarchy;
        private string _type;

        [ForXmlSerializationOnly]
        public PelvazoDimension() {
        }

        /// <summary>
        /// masterName is optional and stays null when left out; no argument is checked here.
        /// </summary>
        public PelvazoDimension(string uniqueName, string name, string caption, string description,
                            string defaultHierarchy, string type, string masterName = null) : base(uniqueName, caption, description) {
            Name = name;
            DefaultHierarchy = defaultHierarchy;
            Type = type;
            MasterName = masterName;
        }

        public string Name {
            get {
                return _name;
            }
            // The setters are marked for XML serialization only; instances built through the main
            // constructor get these values there.
            [ForXmlSerializationOnly]
            set {
                _name = value;
            }
        }

        [CanBeNull]
        public string MasterName {
            get {
                return _masterName;
            }
            [ForXmlSerializationOnly]
            set {
                _masterName = value;
            }
        }

        public string DefaultHierarchy {
            get {
                return _defaultHierarchy;
            }
            [ForXmlSerializationOnly]
            set {
                _defaultHierarchy = value;
            }
        }

        /// <summary>
        /// Retrieves the value of a string enumeration type describing the element: Time, Accounts, Channel,
        /// Scenario, User, Quantitative or Other
        /// </summary>
        public string Type {
            get {
                return _type;
            }
            [ForXmlSerializationOnly]
            set {
                _type = value;
            }
        }

        /// <summary>
        /// Set by neither constructor, so it is false until assigned.
        /// </summary>
        public bool IsHidden { get; set; }
    }
}
