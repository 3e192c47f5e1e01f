using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Primitives;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Charts {
    /// <summary>
    /// Defines a group of axes that belong together on the chart.
    /// </summary>
    [Serializable]
    public abstract class ChartAxisGroup {

        #region Constructors

        /// <summary>
        /// Kept only so the XML serializer can build an instance. AxisCollection stays null until
        /// deserialization sets it, so lookups, Add and Remove fail on an instance built this way.
        /// </summary>
        [ForXmlSerializationOnly]
        protected ChartAxisGroup() {
            
        }

        /// <param name="primaryAxis">The axis created first on the client side.</param>
        protected ChartAxisGroup(ChartAxis primaryAxis) {
            // primaryAxis must not be null. Its id is stored so Primary can find it later, and it
            // is the first entry in the new collection.
            PrimaryAxisId = primaryAxis.Id;
            AxisCollection = new ChartAxisCollection {primaryAxis};
        }

        #endregion

        #region Serializable Properties

        private Guid _primaryAxisId;

        /// <summary>
        /// Primary axis - the axis that was created by default when this <see cref="ChartAxisGroup"/>
        /// was initially created on the client side.
        /// </summary>
        public Guid PrimaryAxisId {
            get { return _primaryAxisId; }
            // The setter stays public only because the XML serializer needs it to restore the
            // value.
            [ForXmlSerializationOnly]
            set { _primaryAxisId = value; }
        }

        public bool DisplayMajorGrid { get; set; }

        public bool DisplayMinorGrid { get; set; }

        public bool IsInterlaced { get; set; }

        #endregion

        #region Non-Serializable Properties

        public abstract AxisIndex AxisIndex { get; }

        /// <summary>
        /// Provides read access to axes using the axis id.
        /// </summary>
        /// <param name="id">Axis id.</param>
        public ChartAxis this[Guid id] {
            get { return AxisCollection[id]; }
        }

        /// <summary>
        /// The primary axes - the one initially created on the client side
        /// when this chart is first displayed.
        /// </summary>
        public ChartAxis Primary {
            get { return AxisCollection[PrimaryAxisId]; }
        }

        private ChartAxisCollection _axes;

        /// <summary>
        /// Axes for the chart.
        /// </summary>
        public ChartAxisCollection AxisCollection {
            get { return _axes; }
            [ForXmlSerializationOnly]
            set { _axes = value; }
        }

        #endregion

        /// <summary>
        /// Gets the axis with the specified <paramref name="key"/>.
        /// </summary>
        /// <param name="key">Key of the axis to look for.</param>
        public ChartAxis Get(Guid key) {
            // Contains is checked first, so a missing key gives null instead of whatever the
            // collection indexer does for an unknown id.
            if ( !AxisCollection.Contains(key) )
                return null;
            return AxisCollection[key];
        }

        /// <summary>
        /// Gets the axis if the collection contains an axis with the specified <paramref name="key"/>.
        /// If not, creates a new axis using the specified <paramref name="key"/> and adds it to this collection.
        /// </summary>
        /// <param name="key">Key of the axis to get or create.</param>
        public ChartAxis GetOrCreate(Guid key) {
            // Only creates an axis when the key is absent, so repeated calls with the same key add
            // at most one axis.
            if ( AxisCollection.Contains(key) )
                return AxisCollection[key];

            var chartAxis = new ChartAxis(key);
            Add(chartAxis);
            return chartAxis;
        }

        /// <summary>
        /// Adds an axis to this group.
        /// </summary>
        /// <param name="axis">The axis to add.</param>
        public void Add(ChartAxis axis) {
            AxisCollection.Add(axis);
        }

        /// <summary>
        /// Removes the <see cref="ChartAxis"/> corresponding to the given <paramref name="key"/>.
        /// </summary>
        /// <param name="key">Key of the axis to remove.</param>
        public void Remove(Guid key) {
            AxisCollection.Remove(key);
        }
    }
}
