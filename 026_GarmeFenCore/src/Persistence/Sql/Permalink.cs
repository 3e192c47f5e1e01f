/*
 * Maps rows of dbo.Permalink, keyed by the fixed-length LinkId, to Permalink objects through LINQ
 * to SQL column attributes. Every setter compares the new value with the field, returns if they
 * are equal, and otherwise raises PropertyChanging, writes the field and raises PropertyChanged.
 * The column definitions record which values are required; RunAs is the only nullable one.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    [Table(Name = "dbo.Permalink")]
    public class Permalink : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        private string _LinkId;
        private Guid _ResourceId;
        private Guid _OrganizationId;
        /// <summary>
        /// A DateTimeOffset, whose equality compares the UTC instant. For example, 10:00 at +02:00
        /// equals 08:00 at +00:00, so assigning the second over the first raises no events and
        /// keeps the original offset.
        /// </summary>
        private DateTimeOffset _CreatedAt;
        private bool _SlicersEnabled;
        private string _Slug;
        private string _CreatedBy;
        private string _RunAs;
        private bool _ExplorationEnabled;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// NChar(8) is fixed length, so SQL Server pads shorter values with spaces. A
        /// three-character id reads back as that id plus five spaces, which the setter's string
        /// comparison treats as a different value.
        /// </summary>
        [Column(Storage = "_LinkId", DbType = "NChar(8) NOT NULL", CanBeNull = false, IsPrimaryKey = true)]
        public string LinkId
        {
            get { return _LinkId; }
            set
            {
                if (_LinkId != value)
                {
                    SendPropertyChanging();
                    _LinkId = value;
                    SendPropertyChanged("LinkId");
                }
            }
        }

        /// <summary>
        /// ResourceId and OrganizationId are both required UniqueIdentifier columns.
        /// </summary>
        [Column(Storage = "_ResourceId", DbType = "UniqueIdentifier NOT NULL")]
        public Guid ResourceId
        {
            get { return _ResourceId; }
            set
            {
                if (_ResourceId != value)
                {
                    SendPropertyChanging();
                    _ResourceId = value;
                    SendPropertyChanged("ResourceId");
                }
            }
        }

        [Column(Storage = "_OrganizationId", DbType = "UniqueIdentifier NOT NULL")]
        public Guid OrganizationId
        {
            get { return _OrganizationId; }
            set
            {
                if (_OrganizationId != value)
                {
                    SendPropertyChanging();
                    _OrganizationId = value;
                    SendPropertyChanged("OrganizationId");
                }
            }
        }

        [Column(Storage = "_CreatedAt", DbType = "DateTimeOffset NOT NULL")]
        public DateTimeOffset CreatedAt
        {
            get { return _CreatedAt; }
            set
            {
                // Equality here is by instant, not by offset, as noted on the field.
                if (_CreatedAt != value)
                {
                    SendPropertyChanging();
                    _CreatedAt = value;
                    SendPropertyChanged("CreatedAt");
                }
            }
        }

        [Column(Storage = "_SlicersEnabled", DbType = "Bit NOT NULL")]
        public bool SlicersEnabled
        {
            get { return _SlicersEnabled; }
            set
            {
                if (_SlicersEnabled != value)
                {
                    SendPropertyChanging();
                    _SlicersEnabled = value;
                    SendPropertyChanged("SlicersEnabled");
                }
            }
        }

        /// <summary>
        /// Slug allows up to 500 characters and must not be null.
        /// </summary>
        [Column(Storage = "_Slug", DbType = "NVarChar(500) NOT NULL", CanBeNull = false)]
        public string Slug
        {
            get { return _Slug; }
            set
            {
                if (_Slug != value)
                {
                    SendPropertyChanging();
                    _Slug = value;
                    SendPropertyChanged("Slug");
                }
            }
        }

        [Column(Storage = "_CreatedBy", DbType = "NVarChar(200) NOT NULL", CanBeNull = false)]
        public string CreatedBy
        {
            get { return _CreatedBy; }
            set
            {
                if (_CreatedBy != value)
                {
                    SendPropertyChanging();
                    _CreatedBy = value;
                    SendPropertyChanged("CreatedBy");
                }
            }
        }

        /// <summary>
        /// Unlike CreatedBy, this column has no NOT NULL, so a permalink can be stored without a
        /// RunAs value.
        /// </summary>
        [Column(Storage = "_RunAs", DbType = "NVarChar(200)")]
        public string RunAs
        {
            get { return _RunAs; }
            set
            {
                if (_RunAs != value)
                {
                    SendPropertyChanging();
                    _RunAs = value;
                    SendPropertyChanged("RunAs");
                }
            }
        }

        /// <summary>
        /// A required bit, as is SlicersEnabled.
        /// </summary>
        [Column(Storage = "_ExplorationEnabled", DbType = "Bit NOT NULL")]
        public bool ExplorationEnabled
        {
            get { return _ExplorationEnabled; }
            set
            {
                if (_ExplorationEnabled != value)
                {
                    SendPropertyChanging();
                    _ExplorationEnabled = value;
                    SendPropertyChanged("ExplorationEnabled");
                }
            }
        }

        /// <summary>
        /// Raises shared, empty-name arguments before every field write.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            PropertyChanging?.Invoke(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Reports the changed property by name after the write.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
