/*
 * Serializable measure metadata on the unique-name cube object base. The main constructor stores
 * the descriptive fields, drops the display folder for historical measures, escapes the default
 * format and derives IsCalculated and IsInvalidInSubCube from the aggregator. The culture is kept
 * out of XML and round-trips through its name in SerializedDefaultCulture.
 */
namespace Pelvazo.CubeModel {
    using System;
    using System.Globalization;
    using System.Xml.Serialization;
    using Pelvazo.Attributes;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Query.QueryParts;
    using Pelvazo.Text;

    [Serializable]
    public class PelvazoMeasure : PelvazoUniqueNameCubeObject<IPelvazoMeasure>,
                              IPelvazoMeasure {
        private string _name;
        private string _displayFolder;
        private string _defaultFormat;
        private CultureInfo _defaultCulture;
        private ObjectSource _objectSource;
        private bool _isInvalidInSubCube;
        private bool _isCalculated;

        [ForXmlSerializationOnly]
        public PelvazoMeasure() {
        }

        public PelvazoMeasure(string uniqueName, string name, string caption, string description, string measureGroup, string displayFolder,
                          string defaultFormat, MeasureAggregator aggregatorType, CultureInfo defaultCulture,
                          ObjectSource objectSource) : base(uniqueName, caption, description) {
            Name = name;
            ObjectSource = objectSource;
            MeasureGroup = measureGroup;
            // Historical measures, as QueryPart recognises them by unique name, get a null display
            // folder whatever folder is passed.
            bool isHistorical = QueryPart.IsHistoricalMeasureUniqueName(uniqueName);
            DisplayFolder = isHistorical ? null : displayFolder;
            // Stores the format after EscapeByDoubling with a single quote, so DefaultFormat holds
            // the escaped text rather than the raw argument.
            DefaultFormat = defaultFormat.EscapeByDoubling("'");
            DefaultCulture = defaultCulture;
            AggregatorType = aggregatorType;
            // Both flags come from the aggregator only here: Calculated sets both, UnknownOrDax
            // sets only IsInvalidInSubCube, and any other value leaves both false. Setting
            // AggregatorType later does not recompute them.
            IsCalculated = AggregatorType == MeasureAggregator.Calculated;
            IsInvalidInSubCube = IsCalculated || AggregatorType == MeasureAggregator.UnknownOrDax;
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

        public string MeasureGroup { get; set; }

        public string DisplayFolder {
            get {
                return _displayFolder;
            }
            [ForXmlSerializationOnly]
            set {
                _displayFolder = value;
            }
        }

        public string DefaultFormat {
            get {
                return _defaultFormat;
            }
            [ForXmlSerializationOnly]
            set {
                _defaultFormat = value;
            }
        }

        public MeasureAggregator AggregatorType { get; set; }

        /// <summary>
        /// XmlIgnore keeps the CultureInfo object out of XML; SerializedDefaultCulture carries its
        /// name instead.
        /// </summary>
        [XmlIgnore]
        public CultureInfo DefaultCulture {
            get {
                return _defaultCulture;
            }
            [ForXmlSerializationOnly]
            set {
                _defaultCulture = value;
            }
        }

        public string SerializedDefaultCulture {
            [ForXmlSerializationOnly]
            get {
                return DefaultCulture?.Name;
            }
            [ForXmlSerializationOnly]
            set {
                // Rebuilds the culture from its name: null stays null, an unknown name makes
                // GetCultureInfo throw CultureNotFoundException, and an empty name gives the
                // invariant culture.
                DefaultCulture = value == null ? null : CultureInfo.GetCultureInfo(value);
            }
        }

        public ObjectSource ObjectSource {
            get {
                return _objectSource;
            }
            [ForXmlSerializationOnly]
            set {
                _objectSource = value;
            }
        }

        public bool IsInvalidInSubCube {
            get {
                return _isInvalidInSubCube;
            }
            [ForXmlSerializationOnly]
            set {
                _isInvalidInSubCube = value;
            }
        }

        public bool IsCalculated {
            get {
                return _isCalculated;
            }
            [ForXmlSerializationOnly]
            set {
                _isCalculated = value;
            }
        }

        public bool IsHidden { get; set; }

        /// <summary>
        /// Identifies the measure by its unique name only.
        /// </summary>
        public override string ToString() {
            return "PelvazoMeasure: " + UniqueName;
        }
    }
}
