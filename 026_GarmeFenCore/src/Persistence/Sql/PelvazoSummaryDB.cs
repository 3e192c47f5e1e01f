/*
 * Defines the LINQ to SQL entity classes for seven tables: OAuth token records, two kinds of task
 * log rows, checkpoints with their links to resource history, picklist entries and watch history.
 * Each class is a plain property bag whose attributes tell the DataContext which field stores each
 * column, which columns form the key and which are left out of concurrency checks. Each setter
 * raises PropertyChanging before it writes and PropertyChanged after it writes. That order is how
 * a change tracker learns that an entity is about to change. Checkpoint and
 * CheckpointResourceHistoryLink also keep a one-to-many association consistent from both ends, so
 * links must be moved by setting the association properties rather than the raw key fields.
 */
namespace GarmeFen.Core.Persistence.Sql
{
    using System;
    using System.Data.Common;
    using System.Data.Linq;
    using global::GarmeFen.Licensing;
    using System.Data.Linq.Mapping;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Maps one row of dbo.OAuthTokens, keyed by a Guid, holding token strings, their lifetimes in
    /// seconds and audit fields. Nothing in the class validates or relates the values; it only
    /// stores them and reports changes.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.OAuthTokens")]
	public class OAuthTokens : INotifyPropertyChanging, INotifyPropertyChanged
	{
		
		/// <summary>
		/// One shared instance with an empty property name is passed to every PropertyChanging
		/// call, so listeners learn only that this entity is about to change, not which member.
		/// This avoids allocating new arguments on each write.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _Id;
		
		private string _TokenName;
		
		private string _AccessToken;
		
		private System.Nullable<int> _AccessTokenExpiresInSeconds;
		
		private string _RefreshToken;
		
		private System.Nullable<int> _RefreshTokenExpiresInSeconds;
		
		private System.Nullable<System.DateTimeOffset> _ReceivedTime;
		
		private string _AuthenticatedUser;
		
		private System.DateTimeOffset _CreatedAt;
		
		private string _CreatedBy;
		
		private string _ResourceType;
		
		private string _AuthenticatedSettings;
		
		private string _OAuthVersion;
		
		private string _AuthenticationStatus;

        private string _CodeVerifier;

        public OAuthTokens()
		{
		}
		
		/// <summary>
		/// The key is not marked IsDbGenerated, so the Guid assigned in code is the value inserted.
		/// It must be set before the entity is submitted.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				// Assigning the value already held is a no-op: no events fire and the entity is
				// not marked as changed.
				if ((this._Id != value))
				{
					// Changing is raised while the old value is still in the field, so a tracker
					// that snapshots original values on first notification captures the pre-change
					// row.
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TokenName", DbType="NVarChar(MAX) NULL")]
		public string TokenName
		{
			get
			{
				return this._TokenName;
			}
			set
			{
				if ((this._TokenName != value))
				{
					this.SendPropertyChanging();
					this._TokenName = value;
					this.SendPropertyChanged("TokenName");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccessToken", DbType="NVarChar(MAX) NULL")]
		public string AccessToken
		{
			get
			{
				return this._AccessToken;
			}
			set
			{
				if ((this._AccessToken != value))
				{
					this.SendPropertyChanging();
					this._AccessToken = value;
					this.SendPropertyChanged("AccessToken");
				}
			}
		}
		
		/// <summary>
		/// Nullable comparison is lifted, so null to null raises nothing. Null to 3600, or 3600 to
		/// null, counts as a change and fires both events.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AccessTokenExpiresInSeconds", DbType="Int NULL")]
		public System.Nullable<int> AccessTokenExpiresInSeconds
		{
			get
			{
				return this._AccessTokenExpiresInSeconds;
			}
			set
			{
				if ((this._AccessTokenExpiresInSeconds != value))
				{
					this.SendPropertyChanging();
					this._AccessTokenExpiresInSeconds = value;
					this.SendPropertyChanged("AccessTokenExpiresInSeconds");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RefreshToken", DbType="NVarChar(MAX) NULL")]
		public string RefreshToken
		{
			get
			{
				return this._RefreshToken;
			}
			set
			{
				if ((this._RefreshToken != value))
				{
					this.SendPropertyChanging();
					this._RefreshToken = value;
					this.SendPropertyChanged("RefreshToken");
				}
			}
		}
		
		/// <summary>
		/// This property has the same nullable handling as AccessTokenExpiresInSeconds. Both hold a
		/// count of seconds with no reference time of their own; ReceivedTime is the only timestamp
		/// stored beside them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RefreshTokenExpiresInSeconds", DbType="Int")]
		public System.Nullable<int> RefreshTokenExpiresInSeconds
		{
			get
			{
				return this._RefreshTokenExpiresInSeconds;
			}
			set
			{
				if ((this._RefreshTokenExpiresInSeconds != value))
				{
					this.SendPropertyChanging();
					this._RefreshTokenExpiresInSeconds = value;
					this.SendPropertyChanged("RefreshTokenExpiresInSeconds");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ReceivedTime", DbType="DateTimeOffset NULL")]
		public System.Nullable<System.DateTimeOffset> ReceivedTime
		{
			get
			{
				return this._ReceivedTime;
			}
			set
			{
				if ((this._ReceivedTime != value))
				{
					this.SendPropertyChanging();
					this._ReceivedTime = value;
					this.SendPropertyChanged("ReceivedTime");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AuthenticatedUser", DbType="NVarChar(MAX)")]
		public string AuthenticatedUser
		{
			get
			{
				return this._AuthenticatedUser;
			}
			set
			{
				if ((this._AuthenticatedUser != value))
				{
					this.SendPropertyChanging();
					this._AuthenticatedUser = value;
					this.SendPropertyChanged("AuthenticatedUser");
				}
			}
		}
		
		/// <summary>
		/// CreatedAt is a non-nullable value type, so an entity that never has it set carries
		/// default(DateTimeOffset) into the insert.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedAt", DbType="DateTimeOffset NOT NULL")]
		public System.DateTimeOffset CreatedAt
		{
			get
			{
				return this._CreatedAt;
			}
			set
			{
				if ((this._CreatedAt != value))
				{
					this.SendPropertyChanging();
					this._CreatedAt = value;
					this.SendPropertyChanged("CreatedAt");
				}
			}
		}
		
		/// <summary>
		/// With CanBeNull=false, the mapping treats a null CreatedBy as invalid for this column.
		/// The setter itself accepts null without complaint.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResourceType", DbType="NVarChar(MAX) NOT NULL", CanBeNull=false)]
		public string ResourceType
		{
			get
			{
				return this._ResourceType;
			}
			set
			{
				if ((this._ResourceType != value))
				{
					this.SendPropertyChanging();
					this._ResourceType = value;
					this.SendPropertyChanged("ResourceType");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AuthenticatedSettings", DbType="NVarChar(MAX) NULL")]
		public string AuthenticatedSettings
		{
			get
			{
				return this._AuthenticatedSettings;
			}
			set
			{
				if ((this._AuthenticatedSettings != value))
				{
					this.SendPropertyChanging();
					this._AuthenticatedSettings = value;
					this.SendPropertyChanged("AuthenticatedSettings");
				}
			}
		}
		
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_OAuthVersion", DbType="NVarChar(MAX) NULL")]
		public string OAuthVersion
		{
			get
			{
				return this._OAuthVersion;
			}
			set
			{
				if ((this._OAuthVersion != value))
				{
					this.SendPropertyChanging();
					this._OAuthVersion = value;
					this.SendPropertyChanged("OAuthVersion");
				}
			}
		}
		
		/// <summary>
		/// The declared width of 20 characters only describes the column. The setter does not check
		/// length, so any limit is left to the database at submit time.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_AuthenticationStatus", DbType="NVarChar(20)", CanBeNull=false)]
		public string AuthenticationStatus
		{
			get
			{
				return this._AuthenticationStatus;
			}
			set
			{
				if ((this._AuthenticationStatus != value))
				{
					this.SendPropertyChanging();
					this._AuthenticationStatus = value;
					this.SendPropertyChanged("AuthenticationStatus");
				}
			}
		}

        /// <summary>
        /// This property is a nullable string column handled exactly like the token strings above
        /// it. Nothing in this class produces or checks its value.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage = "_CodeVerifier", DbType = "NVarChar(MAX) NULL")]
        public string CodeVerifier
        {
            get
            {
                return this._CodeVerifier;
            }
            set
            {
                if ((this._CodeVerifier != value))
                {
                    this.SendPropertyChanging();
                    this._CodeVerifier = value;
                    this.SendPropertyChanged("CodeVerifier");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This is virtual so a subclass can add behaviour. An override that skips the base call
        /// stops notifying the change tracker.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Unlike the changing event, this allocates fresh arguments on each call so that each one
        /// carries the specific property name.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Maps one row of dbo.TechnicalProcessLog: a serialized log event tied to a task and a
    /// resource, keyed by its own Guid, which code must supply.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.TechnicalProcessLog")]
	public class TechnicalProcessLog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private System.Guid _Id;

		private System.Guid _TaskId;

		private System.DateTime _Timestamp;

		private string _LogEventJson;

		private System.Guid _ResourceId;

		public TechnicalProcessLog()
		{
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Id", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid Id
		{
			get
			{
				return this._Id;
			}
			set
			{
				if ((this._Id != value))
				{
					this.SendPropertyChanging();
					this._Id = value;
					this.SendPropertyChanged("Id");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaskId", DbType="UniqueIdentifier NOT NULL")]
		public System.Guid TaskId
		{
			get
			{
				return this._TaskId;
			}
			set
			{
				if ((this._TaskId != value))
				{
					this.SendPropertyChanging();
					this._TaskId = value;
					this.SendPropertyChanged("TaskId");
				}
			}
		}

		/// <summary>
		/// This Timestamp is a DateTime with no offset, unlike the DateTimeOffset stamps in
		/// SimpleLog and OAuthTokens. Code that compares the two kinds of log must convert between
		/// them.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Timestamp", DbType="DateTime NOT NULL")]
		public System.DateTime Timestamp
		{
			get
			{
				return this._Timestamp;
			}
			set
			{
				if ((this._Timestamp != value))
				{
					this.SendPropertyChanging();
					this._Timestamp = value;
					this.SendPropertyChanged("Timestamp");
				}
			}
		}

		/// <summary>
		/// UpdateCheck.Never keeps this large JSON text out of the WHERE clause used for optimistic
		/// concurrency. An update or delete therefore does not fail just because the stored JSON
		/// differs from what was loaded.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LogEventJson", DbType="NVarchar(MAX) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string LogEventJson
		{
			get
			{
				return this._LogEventJson;
			}
			set
			{
				if ((this._LogEventJson != value))
				{
					this.SendPropertyChanging();
					this._LogEventJson = value;
					this.SendPropertyChanged("LogEventJson");
				}
			}
		}

		/// <summary>
		/// ResourceId is also excluded from the concurrency check. So among this class's columns,
		/// only Id, TaskId and Timestamp take part in conflict detection.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResourceId", DbType="UniqueIdentifier NOT NULL", UpdateCheck=UpdateCheck.Never)]
		public System.Guid ResourceId
		{
			get
			{
				return this._ResourceId;
			}
			set
			{
				if ((this._ResourceId != value))
				{
					this.SendPropertyChanging();
					this._ResourceId = value;
					this.SendPropertyChanged("ResourceId");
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

		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

    /// <summary>
    /// Maps dbo.SimpleLog, where TaskId and Attempt together form the key. One task can hold
    /// several rows, one per attempt, for example TaskId T with Attempt 1 and Attempt 2.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SimpleLog")]
	public class SimpleLog : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private System.Guid _TaskId;

		private int _Attempt;

		private System.DateTimeOffset _Timestamp;

		private string _FullSnapshot;

		private string _GeneratedLogMessage;

		public SimpleLog()
		{
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_TaskId", DbType="UniqueIdentifier NOT NULL", IsPrimaryKey=true)]
		public System.Guid TaskId
		{
			get
			{
				return this._TaskId;
			}
			set
			{
				if ((this._TaskId != value))
				{
					this.SendPropertyChanging();
					this._TaskId = value;
					this.SendPropertyChanged("TaskId");
				}
			}
		}

		/// <summary>
		/// Attempt is part of the key, so two rows for the same task must differ here. Inserting a
		/// second row with the same TaskId and Attempt collides on the key.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Attempt", DbType="Int NOT NULL", IsPrimaryKey=true, UpdateCheck=UpdateCheck.Never)]
		public int Attempt
		{
			get
			{
				return this._Attempt;
			}
			set
			{
				if ((this._Attempt != value))
				{
					this.SendPropertyChanging();
					this._Attempt = value;
					this.SendPropertyChanged("Attempt");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Timestamp", DbType="DateTimeOffset NOT NULL")]
		public System.DateTimeOffset Timestamp
		{
			get
			{
				return this._Timestamp;
			}
			set
			{
				if ((this._Timestamp != value))
				{
					this.SendPropertyChanging();
					this._Timestamp = value;
					this.SendPropertyChanged("Timestamp");
				}
			}
		}

		/// <summary>
		/// This snapshot text and the generated message are both required and both kept out of
		/// concurrency checks, so only TaskId, Attempt and Timestamp are compared when the row is
		/// updated.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_FullSnapshot", DbType="NVarchar(MAX) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string FullSnapshot
		{
			get
			{
				return this._FullSnapshot;
			}
			set
			{
				if ((this._FullSnapshot != value))
				{
					this.SendPropertyChanging();
					this._FullSnapshot = value;
					this.SendPropertyChanged("FullSnapshot");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_GeneratedLogMessage", DbType="NVarchar(MAX) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string GeneratedLogMessage
		{
			get
			{
				return this._GeneratedLogMessage;
			}
			set
			{
				if ((this._GeneratedLogMessage != value))
				{
					this.SendPropertyChanging();
					this._GeneratedLogMessage = value;
					this.SendPropertyChanged("GeneratedLogMessage");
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

		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

    /// <summary>
    /// A checkpoint record carrying audit fields, a root resource id and a source. It owns a set of
    /// links to resource history rows, kept in step through the attach and detach callbacks below.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="")]
	public class Checkpoint : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _CheckpointId;

		private System.DateTimeOffset _CreatedTime;

		private string _Name;

		private string _Description;

		private string _CreatedBy;

		private System.DateTimeOffset _ModifiedTime;

		private string _ModifiedBy;

		private global::System.Guid _RootResourceId;

		private string _Source;

		/// <summary>
		/// The collection side of the association. Each link added to or removed from it is routed
		/// through the callbacks wired in the constructor.
		/// </summary>
		private EntitySet<CheckpointResourceHistoryLink> _CheckpointResourceHistoryLinks;

		public Checkpoint()
		{
			// The callbacks are bound here so that every add to the set points the link back at
			// this checkpoint, and every removal clears that back-reference.
			this._CheckpointResourceHistoryLinks = new EntitySet<CheckpointResourceHistoryLink>(new Action<CheckpointResourceHistoryLink>(this.attach_CheckpointResourceHistoryLinks), new Action<CheckpointResourceHistoryLink>(this.detach_CheckpointResourceHistoryLinks));
		}

		/// <summary>
		/// This property has no setter because the database generates the value. LINQ to SQL writes
		/// the generated identity into _CheckpointId through the Storage field after insert, so it
		/// reads 0 until then.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CheckpointId", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int CheckpointId
		{
			get
			{
				return this._CheckpointId;
			}
		}

		/// <summary>
		/// CreatedTime and CreatedBy are excluded from concurrency checks, while ModifiedTime,
		/// ModifiedBy and the other columns still take part.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedTime", UpdateCheck=UpdateCheck.Never)]
		public System.DateTimeOffset CreatedTime
		{
			get
			{
				return this._CreatedTime;
			}
			set
			{
				if ((this._CreatedTime != value))
				{
					this.SendPropertyChanging();
					this._CreatedTime = value;
					this.SendPropertyChanged("CreatedTime");
				}
			}
		}

		/// <summary>
		/// Name and Source are marked non-nullable for the mapping. Description and ModifiedBy may
		/// be null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Name", CanBeNull=false)]
		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging();
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Description")]
		public string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging();
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CreatedBy", UpdateCheck=UpdateCheck.Never)]
		public string CreatedBy
		{
			get
			{
				return this._CreatedBy;
			}
			set
			{
				if ((this._CreatedBy != value))
				{
					this.SendPropertyChanging();
					this._CreatedBy = value;
					this.SendPropertyChanged("CreatedBy");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModifiedTime")]
		public System.DateTimeOffset ModifiedTime
		{
			get
			{
				return this._ModifiedTime;
			}
			set
			{
				if ((this._ModifiedTime != value))
				{
					this.SendPropertyChanging();
					this._ModifiedTime = value;
					this.SendPropertyChanged("ModifiedTime");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModifiedBy")]
		public string ModifiedBy
		{
			get
			{
				return this._ModifiedBy;
			}
			set
			{
				if ((this._ModifiedBy != value))
				{
					this.SendPropertyChanging();
					this._ModifiedBy = value;
					this.SendPropertyChanged("ModifiedBy");
				}
			}
		}

		/// <summary>
		/// RootResourceId is a plain Guid column. No association is declared for it, so nothing
		/// here checks that it refers to an existing row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_RootResourceId")]
		public global::System.Guid RootResourceId
		{
			get
			{
				return this._RootResourceId;
			}
			set
			{
				if ((this._RootResourceId != value))
				{
					this.SendPropertyChanging();
					this._RootResourceId = value;
					this.SendPropertyChanged("RootResourceId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_Source", CanBeNull=false)]
		public string Source
		{
			get
			{
				return this._Source;
			}
			set
			{
				if ((this._Source != value))
				{
					this.SendPropertyChanging();
					this._Source = value;
					this.SendPropertyChanged("Source");
				}
			}
		}

		/// <summary>
		/// The association joins this CheckpointId to each link's CheckpointId. It shares its Name
		/// with the foreign-key side declared on CheckpointResourceHistoryLink.Checkpoint.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Checkpoint_CheckpointResourceHistoryLink", Storage="_CheckpointResourceHistoryLinks", ThisKey="CheckpointId", OtherKey="CheckpointId")]
		public EntitySet<CheckpointResourceHistoryLink> CheckpointResourceHistoryLinks
		{
			get
			{
				return this._CheckpointResourceHistoryLinks;
			}
			set
			{
				// Assign replaces the contents of the existing set instead of swapping the
				// instance, so the attach and detach callbacks stay wired. Links leaving or
				// entering go through those callbacks.
				this._CheckpointResourceHistoryLinks.Assign(value);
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

		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// The checkpoint announces a change before the link is pointed at it. Setting
		/// entity.Checkpoint re-enters the link's setter, which finds this checkpoint already in
		/// place and returns without adding the link again.
		/// </summary>
		private void attach_CheckpointResourceHistoryLinks(CheckpointResourceHistoryLink entity)
		{
			this.SendPropertyChanging();
			entity.Checkpoint = this;
		}

		/// <summary>
		/// Clearing the back-reference moves the link's CheckpointId to 0 through the association
		/// setter. The link row itself is not deleted here.
		/// </summary>
		private void detach_CheckpointResourceHistoryLinks(CheckpointResourceHistoryLink entity)
		{
			this.SendPropertyChanging();
			entity.Checkpoint = null;
		}
	}

    /// <summary>
    /// One link row joining a Checkpoint to a ResourceHistory row, with a database-generated key.
    /// Both foreign keys are kept in step with the referenced entities by the association setters.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="")]
	public class CheckpointResourceHistoryLink : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private int _CheckpointId;

		private int _ResourceHistoryId;

		private int _CheckpointsResourceHistoryLinkId;

		/// <summary>
		/// EntityRef holds the referenced entity and records whether it has been loaded or
		/// assigned. The foreign-key setters check that flag.
		/// </summary>
		private EntityRef<Checkpoint> _Checkpoint;

		private EntityRef<ResourceHistory> _ResourceHistory;

		public CheckpointResourceHistoryLink()
		{
			// This resets both references to the empty state, so HasLoadedOrAssignedValue starts
			// false and the raw key setters may be used until an entity is attached.
			this._Checkpoint = default(EntityRef<Checkpoint>);
			this._ResourceHistory = default(EntityRef<ResourceHistory>);
		}

        /// <summary>
        /// The raw key may be set only while no Checkpoint entity is loaded or assigned. After
        /// that, the key must change through the Checkpoint property so that the reference and the
        /// key cannot disagree.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_CheckpointId", UpdateCheck=UpdateCheck.Never)]
		public int CheckpointId
		{
			get
			{
				return this._CheckpointId;
			}
			set
			{
				if ((this._CheckpointId != value))
				{
					// For example, after link.Checkpoint = c, setting link.CheckpointId = 5
					// throws, while setting it to c's current id is an equal value and passes
					// silently.
					if (this._Checkpoint.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._CheckpointId = value;
					this.SendPropertyChanged("CheckpointId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResourceHistoryId")]
		public int ResourceHistoryId
		{
			get
			{
				return this._ResourceHistoryId;
			}
			set
			{
				if ((this._ResourceHistoryId != value))
				{
					if (this._ResourceHistory.HasLoadedOrAssignedValue)
					{
						throw new System.Data.Linq.ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging();
					this._ResourceHistoryId = value;
					this.SendPropertyChanged("ResourceHistoryId");
				}
			}
		}

        /// <summary>
        /// The mapped column name CheckpointsResourceHistoryLinkId differs from the property name.
        /// Queries written against the property are translated to that column.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="CheckpointsResourceHistoryLinkId", Storage="_CheckpointsResourceHistoryLinkId", IsPrimaryKey=true, IsDbGenerated=true, UpdateCheck=UpdateCheck.Never)]
		public int CheckpointResourceHistoryLinkId
		{
			get
			{
				return this._CheckpointsResourceHistoryLinkId;
			}
		}

		/// <summary>
		/// Setting this property moves the link between checkpoints. It removes the link from the
		/// old checkpoint's set, adds it to the new one and copies the new key into _CheckpointId
		/// directly, bypassing the throwing key setter.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="Checkpoint_CheckpointResourceHistoryLink", Storage="_Checkpoint", ThisKey="CheckpointId", OtherKey="CheckpointId", IsForeignKey=true)]
		public Checkpoint Checkpoint
		{
			get
			{
				return this._Checkpoint.Entity;
			}
			set
			{
				Checkpoint previousValue = this._Checkpoint.Entity;
				// The second condition lets the first assignment run even when previousValue and
				// value are both null, so assigning null to a fresh link still marks the reference
				// as assigned.
				if (((previousValue != value) 
							|| (this._Checkpoint.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						// The reference is cleared before Remove because Remove calls detach,
						// which sets this property to null again. At that point the nested call
						// sees null equal to null with the flag set, and does nothing.
						this._Checkpoint.Entity = null;
						previousValue.CheckpointResourceHistoryLinks.Remove(this);
					}
					// The new entity is stored before Add for the same reason. The attach callback
					// reassigns this property, and the nested call finds the value already in
					// place and stops.
					this._Checkpoint.Entity = value;
					if ((value != null))
					{
						value.CheckpointResourceHistoryLinks.Add(this);
						// The key is copied at this moment. If the checkpoint has not been
						// inserted yet, its database-generated id is still 0, so 0 is copied.
						this._CheckpointId = value.CheckpointId;
					}
					else
					{
						// Detaching leaves the foreign key at 0 rather than keeping the old
						// checkpoint's id.
						this._CheckpointId = default(int);
					}
					this.SendPropertyChanged("Checkpoint");
				}
			}
		}

		/// <summary>
		/// This setter follows the same steps as Checkpoint above, but the other side is
		/// ResourceHistory and its CheckpointResourceHistoryLinks set. The key is copied from
		/// ResourceHistoryId into _ResourceHistoryId.
		/// </summary>
		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="ResourceHistory_CheckpointResourceHistoryLink", Storage="_ResourceHistory", ThisKey="ResourceHistoryId", OtherKey="ResourceHistoryId", IsForeignKey=true)]
		public ResourceHistory ResourceHistory
		{
			get
			{
				return this._ResourceHistory.Entity;
			}
			set
			{
				ResourceHistory previousValue = this._ResourceHistory.Entity;
				if (((previousValue != value) 
							|| (this._ResourceHistory.HasLoadedOrAssignedValue == false)))
				{
					this.SendPropertyChanging();
					if ((previousValue != null))
					{
						this._ResourceHistory.Entity = null;
						previousValue.CheckpointResourceHistoryLinks.Remove(this);
					}
					this._ResourceHistory.Entity = value;
					if ((value != null))
					{
						value.CheckpointResourceHistoryLinks.Add(this);
						this._ResourceHistoryId = value.ResourceHistoryId;
					}
					else
					{
						this._ResourceHistoryId = default(int);
					}
					this.SendPropertyChanged("ResourceHistory");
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

		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

    /// <summary>
    /// A picklist entry keyed by SourcePipelineId together with PicklistValue, so the same value
    /// may appear once per pipeline, each with its own caption and data type.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="")]
	public class PicklistStore : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private System.Guid _SourcePipelineId;

		private string _PicklistValue;

		private string _PicklistCaption;

		private System.Guid _ModelResourceId;

		private string _PicklistDataType;

		public PicklistStore()
		{
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_SourcePipelineId", IsPrimaryKey=true)]
		public System.Guid SourcePipelineId
		{
			get
			{
				return this._SourcePipelineId;
			}
			set
			{
				if ((this._SourcePipelineId != value))
				{
					this.SendPropertyChanging();
					this._SourcePipelineId = value;
					this.SendPropertyChanged("SourcePipelineId");
				}
			}
		}

		/// <summary>
		/// PicklistValue is part of the composite key and marked non-nullable. Changing it on a
		/// loaded entity changes the row's identity rather than editing a plain column.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PicklistValue", CanBeNull=false, IsPrimaryKey=true)]
		public string PicklistValue
		{
			get
			{
				return this._PicklistValue;
			}
			set
			{
				if ((this._PicklistValue != value))
				{
					this.SendPropertyChanging();
					this._PicklistValue = value;
					this.SendPropertyChanged("PicklistValue");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PicklistCaption", CanBeNull=false)]
		public string PicklistCaption
		{
			get
			{
				return this._PicklistCaption;
			}
			set
			{
				if ((this._PicklistCaption != value))
				{
					this.SendPropertyChanging();
					this._PicklistCaption = value;
					this.SendPropertyChanged("PicklistCaption");
				}
			}
		}

		/// <summary>
		/// ModelResourceId is a plain Guid column outside the key, and no association is declared
		/// for it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ModelResourceId")]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_PicklistDataType", CanBeNull=false)]
		public string PicklistDataType
		{
			get
			{
				return this._PicklistDataType;
			}
			set
			{
				if ((this._PicklistDataType != value))
				{
					this.SendPropertyChanging();
					this._PicklistDataType = value;
					this.SendPropertyChanged("PicklistDataType");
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

		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}

    /// <summary>
    /// Records that a user watched an item at a time, keyed by WatchId together with UserId, so
    /// each user and item pair appears at most once.
    /// </summary>
    [global::System.Data.Linq.Mapping.TableAttribute(Name="")]
	public class WatchHistory : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private string _VideoId;

		private string _UserId;

		private System.DateTimeOffset _WatchedDate;
		
		public WatchHistory()
		{
		}

		/// <summary>
		/// The property WatchId is stored in the field _VideoId, and the mapping reads and writes
		/// that field through Storage. Code that reaches the field directly is working with
		/// WatchId.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_VideoId", CanBeNull=false, IsPrimaryKey=true)]
		public string WatchId
		{
			get
			{
				return this._VideoId;
			}
			set
			{
				if ((this._VideoId != value))
				{
					this.SendPropertyChanging();
					this._VideoId = value;
					// The changed notification uses the property name WatchId, not the field name,
					// so bindings that listen for WatchId are updated.
					this.SendPropertyChanged("WatchId");
				}
			}
		}
		
		/// <summary>
		/// UserId is the second key column. Together with WatchId it must be unique, and both are
		/// marked non-nullable.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_UserId", CanBeNull=false, IsPrimaryKey=true)]
		public string UserId
		{
			get
			{
				return this._UserId;
			}
			set
			{
				if ((this._UserId != value))
				{
					this.SendPropertyChanging();
					this._UserId = value;
					this.SendPropertyChanged("UserId");
				}
			}
		}
		
		/// <summary>
		/// WatchedDate is not part of the key. Recording a repeat watch of the same item means
		/// updating this value on the existing row.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_WatchedDate")]
		public System.DateTimeOffset WatchedDate
		{
			get
			{
				return this._WatchedDate;
			}
			set
			{
				if ((this._WatchedDate != value))
				{
					this.SendPropertyChanging();
					this._WatchedDate = value;
					this.SendPropertyChanged("WatchedDate");
				}
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// This follows the same notification pattern as the other entities. The DataContext's
		/// change tracking relies on these events being raised in this order.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }
}
