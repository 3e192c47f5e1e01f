/*
 * Maps rows of dbo.ResourceHistory to ResourceHistory objects with LINQ to SQL, keyed by the
 * read-only ResourceHistoryId. The class also carries two associations on that key: a one-to-many
 * set of CheckpointResourceHistoryLink rows and a single DeletedResourceHistory. When links are
 * added or removed, or the deleted record is reassigned, the class keeps the other side's
 * ResourceHistory back-reference pointing at this object. Scalar setters use the usual pattern:
 * skip if equal, raise PropertyChanging, write, then raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Xml.Linq;

namespace GarmeFen.Core.Persistence.Sql
{
    [Table(Name = "dbo.ResourceHistory")]
    public class ResourceHistory : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        private Guid _ResourceId;
        private Guid _ParentId;
        private XElement _ResourceXml;
        private XElement _ResourceProperties;
        private Guid _OrganizationId;
        private string _ResourceName;
        private DateTime _SavedTime;
        private int _ResourceHistoryId;
        /// <summary>
        /// Related rows are held in LINQ to SQL's deferred containers, EntitySet and EntityRef,
        /// rather than in plain fields.
        /// </summary>
        private EntitySet<CheckpointResourceHistoryLink> _CheckpointResourceHistoryLinks;
        private EntityRef<DeletedResourceHistory> _DeletedResourceHistories;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The set is built with attach and detach callbacks, so each add or remove updates the
        /// link's back-reference. The default EntityRef starts with no loaded or assigned value.
        /// </summary>
        public ResourceHistory()
        {
            _CheckpointResourceHistoryLinks = new EntitySet<CheckpointResourceHistoryLink>(attach_CheckpointResourceHistoryLinks, detach_CheckpointResourceHistoryLinks);
            _DeletedResourceHistories = default(EntityRef<DeletedResourceHistory>);
        }

        /// <summary>
        /// ResourceId and ParentId are excluded from update conflict checks.
        /// </summary>
        [Column(Storage = "_ResourceId", DbType = "UniqueIdentifier NOT NULL", UpdateCheck = UpdateCheck.Never)]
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

        [Column(Storage = "_ParentId", DbType = "UniqueIdentifier NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public Guid ParentId
        {
            get { return _ParentId; }
            set
            {
                if (_ParentId != value)
                {
                    SendPropertyChanging();
                    _ParentId = value;
                    SendPropertyChanged("ParentId");
                }
            }
        }

        /// <summary>
        /// The property name differs from its storage field, so PropertyChanged reports
        /// XmlSnapshot. XElement is compared by reference, so editing the stored element in place
        /// raises no events.
        /// </summary>
        [Column(Storage = "_ResourceXml", DbType = "Xml NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public XElement XmlSnapshot
        {
            get { return _ResourceXml; }
            set
            {
                if (_ResourceXml != value)
                {
                    SendPropertyChanging();
                    _ResourceXml = value;
                    SendPropertyChanged("XmlSnapshot");
                }
            }
        }

        [Column(Storage = "_ResourceProperties", DbType = "Xml NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public XElement ResourceProperties
        {
            get { return _ResourceProperties; }
            set
            {
                if (_ResourceProperties != value)
                {
                    SendPropertyChanging();
                    _ResourceProperties = value;
                    SendPropertyChanged("ResourceProperties");
                }
            }
        }

        [Column(Storage = "_OrganizationId")]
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

        /// <summary>
        /// IsDbGenerated means the database supplies this value: any value set here is left out of
        /// the insert and is replaced with the database's value after the insert.
        /// </summary>
        [Column(Storage = "_ResourceName", CanBeNull = false, IsDbGenerated = true)]
        public string ResourceName
        {
            get { return _ResourceName; }
            set
            {
                if (_ResourceName != value)
                {
                    SendPropertyChanging();
                    _ResourceName = value;
                    SendPropertyChanged("ResourceName");
                }
            }
        }

        [Column(Storage = "_SavedTime")]
        public DateTime SavedTime
        {
            get { return _SavedTime; }
            set
            {
                if (_SavedTime != value)
                {
                    SendPropertyChanging();
                    _SavedTime = value;
                    SendPropertyChanged("SavedTime");
                }
            }
        }

        /// <summary>
        /// The primary key has no setter; LINQ to SQL fills it through the _ResourceHistoryId
        /// storage field when it loads a row.
        /// </summary>
        [Column(Storage = "_ResourceHistoryId", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        public int ResourceHistoryId
        {
            get { return _ResourceHistoryId; }
        }

        /// <summary>
        /// Links rows whose ResourceHistoryId equals this object's ResourceHistoryId.
        /// </summary>
        [Association(Name = "ResourceHistory_CheckpointResourceHistoryLink", Storage = "_CheckpointResourceHistoryLinks", ThisKey = "ResourceHistoryId", OtherKey = "ResourceHistoryId")]
        public EntitySet<CheckpointResourceHistoryLink> CheckpointResourceHistoryLinks
        {
            get { return _CheckpointResourceHistoryLinks; }
            // Assign copies the given items into the existing set instead of replacing the set, so
            // the attach and detach callbacks registered in the constructor still run.
            set { _CheckpointResourceHistoryLinks.Assign(value); }
        }

        /// <summary>
        /// IsForeignKey is false because the foreign key, PriorResourceHistoryId, is stored on the
        /// deleted-history row. IsUnique makes this a one-to-one link.
        /// </summary>
        [Association(Name = "ResourceHistory_DeletedResourceHistory", Storage = "_DeletedResourceHistories", ThisKey = "ResourceHistoryId", OtherKey = "PriorResourceHistoryId", IsUnique = true, IsForeignKey = false)]
        public DeletedResourceHistory DeletedResourceHistories
        {
            get { return _DeletedResourceHistories.Entity; }
            set
            {
                DeletedResourceHistory previous = _DeletedResourceHistories.Entity;
                // The update also runs when the value is unchanged but the reference has never
                // been loaded or assigned. For example, assigning null to a fresh object still
                // enters, which marks the reference as assigned.
                if (previous != value || !_DeletedResourceHistories.HasLoadedOrAssignedValue)
                {
                    SendPropertyChanging();
                    // The old entity is unlinked on both sides before the new one is linked, so it
                    // does not keep pointing back at this object.
                    if (previous != null)
                    {
                        _DeletedResourceHistories.Entity = null;
                        previous.ResourceHistory = null;
                    }
                    _DeletedResourceHistories.Entity = value;
                    if (value != null)
                    {
                        // Sets the back-reference on the new entity so both sides of the
                        // association agree.
                        value.ResourceHistory = this;
                    }
                    SendPropertyChanged("DeletedResourceHistories");
                }
            }
        }

        protected virtual void SendPropertyChanging()
        {
            PropertyChanging?.Invoke(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called by the EntitySet when a link is added. It raises PropertyChanging, but not
        /// PropertyChanged, before pointing the link back at this object.
        /// </summary>
        private void attach_CheckpointResourceHistoryLinks(CheckpointResourceHistoryLink entity)
        {
            SendPropertyChanging();
            entity.ResourceHistory = this;
        }

        /// <summary>
        /// Called by the EntitySet when a link is removed; it clears that link's back-reference.
        /// </summary>
        private void detach_CheckpointResourceHistoryLinks(CheckpointResourceHistoryLink entity)
        {
            SendPropertyChanging();
            entity.ResourceHistory = null;
        }
    }
}
