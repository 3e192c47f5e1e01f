/*
 * Maps one user enum member to a database row through LINQ to SQL attributes, keyed by
 * SourcePipelineId together with EnumValue. Each property setter does nothing when given its
 * current value; otherwise it raises PropertyChanging, stores the value, then raises
 * PropertyChanged with the property name. This lets an observer, such as a change-tracking data
 * context, see an edit before and after it is applied.
 */
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Defines a database object store for user defined enums.
    /// </summary>
    [Table(Name = "")]
    public class EnumStore : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// A single shared instance with an empty property name is reused for every changing
        /// notification, so PropertyChanging listeners are not told which property is about to
        /// change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        private System.Guid _SourcePipelineId;

        private string _EnumValue;

        private string _EnumCaption;

        private System.Guid _ModelResourceId;

        private string _EnumDataType;

        public EnumStore()
        {
        }

        /// <summary>
        /// SourcePipelineId and EnumValue together form a composite primary key, so one pipeline
        /// can hold many members but only one row for each value.
        /// </summary>
        [Column(Storage = "_SourcePipelineId", IsPrimaryKey = true)]
        public System.Guid SourcePipelineId
        {
            get
            {
                return this._SourcePipelineId;
            }
            set
            {
                // Because of this guard, assigning the current value raises no events.
                if ((this._SourcePipelineId != value))
                {
                    // PropertyChanging is raised before the field is written, so listeners can
                    // still read the old value.
                    this.SendPropertyChanging();
                    this._SourcePipelineId = value;
                    this.SendPropertyChanged("SourcePipelineId");
                }
            }
        }

        [Column(Storage = "_EnumValue", CanBeNull = false, IsPrimaryKey = true)]
        public string EnumValue
        {
            get
            {
                return this._EnumValue;
            }
            set
            {
                // String inequality compares content, so assigning equal text held in a different
                // string instance raises no events.
                if ((this._EnumValue != value))
                {
                    this.SendPropertyChanging();
                    this._EnumValue = value;
                    this.SendPropertyChanged("EnumValue");
                }
            }
        }

        [Column(Storage = "_EnumCaption", CanBeNull = false)]
        public string EnumCaption
        {
            get
            {
                return this._EnumCaption;
            }
            set
            {
                if ((this._EnumCaption != value))
                {
                    this.SendPropertyChanging();
                    this._EnumCaption = value;
                    this.SendPropertyChanged("EnumCaption");
                }
            }
        }

        /// <summary>
        /// This is the only mapped column that is not part of the key and has no CanBeNull setting.
        /// </summary>
        [Column(Storage = "_ModelResourceId")]
        public System.Guid ModelResourceId
        {
            get
            {
                return this._ModelResourceId;
            }
            set
            {
                if ((this._ModelResourceId != value))
                {
                    this.SendPropertyChanging();
                    this._ModelResourceId = value;
                    this.SendPropertyChanged("ModelResourceId");
                }
            }
        }

        [Column(Storage = "_EnumDataType", CanBeNull = false)]
        public string EnumDataType
        {
            get
            {
                return this._EnumDataType;
            }
            set
            {
                if ((this._EnumDataType != value))
                {
                    this.SendPropertyChanging();
                    this._EnumDataType = value;
                    this.SendPropertyChanged("EnumDataType");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                // Unlike the changing notification, a new args object carrying the property name
                // is created on each call.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
