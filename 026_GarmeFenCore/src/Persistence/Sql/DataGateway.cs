/*
 * Declares two LINQ to SQL entity classes, DataGateway mapped to dbo.DataGateways and Cache keyed
 * on the pair Region and Key. Both follow the same notification pattern: each setter returns early
 * on an equal value, otherwise raises PropertyChanging, writes the backing field and raises
 * PropertyChanged with the property name. The column attributes decide which fields take part in
 * concurrency checks when a tracked object is updated.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Id is the primary key. Of the other columns, only Token, OrganizationId and UpgradeCode keep
    /// the default update check; every other column is marked UpdateCheck.Never. An update
    /// therefore fails with a change conflict only if one of those three values, or the key,
    /// differs in the database from what was loaded.
    /// </summary>
    [Table(Name = "dbo.DataGateways")]
    public class DataGateway : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared across all setters of this class; its empty name does not identify the property
        /// being changed.
        /// </summary>
        private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        private Guid _Id;
        private string _Name;
        private string _Token;
        private Guid _OrganizationId;
        private Guid _UpgradeCode;
        private string _MachineName;
        private string _ConnectionInformation;
        private bool _IsConnected;
        /// <summary>
        /// Nullable in memory, so the setter's comparison uses lifted equality: null against null
        /// is equal, and null against a value is unequal.
        /// </summary>
        private DateTime? _LastConnected;
        private string _ApiVersion;
        private string _Version;
        /// <summary>
        /// Both the field and the UniqueIdentifier column allow null.
        /// </summary>
        private Guid? _InstallationId;
        private bool _ShowMultipleMachineWarning;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        [Column(Storage = "_Id", DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid Id
        {
            get { return _Id; }
            set
            {
                if (_Id != value)
                {
                    SendPropertyChanging();
                    _Id = value;
                    SendPropertyChanged("Id");
                }
            }
        }

        [Column(Storage = "_Name", DbType = "NVarChar(MAX) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    SendPropertyChanging();
                    _Name = value;
                    SendPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Keeps the default update check, so a concurrent change to Token in the database makes an
        /// update of this object report a conflict.
        /// </summary>
        [Column(Storage = "_Token", DbType = "NVarChar(MAX) NOT NULL", CanBeNull = false)]
        public string Token
        {
            get { return _Token; }
            set
            {
                if (_Token != value)
                {
                    SendPropertyChanging();
                    _Token = value;
                    SendPropertyChanged("Token");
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

        /// <summary>
        /// UpgradeCode is UniqueIdentifier NOT NULL and also keeps the default update check.
        /// </summary>
        [Column(Storage = "_UpgradeCode", DbType = "UniqueIdentifier NOT NULL")]
        public Guid UpgradeCode
        {
            get { return _UpgradeCode; }
            set
            {
                if (_UpgradeCode != value)
                {
                    SendPropertyChanging();
                    _UpgradeCode = value;
                    SendPropertyChanged("UpgradeCode");
                }
            }
        }

        [Column(Storage = "_MachineName", DbType = "NVarChar(MAX)", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string MachineName
        {
            get { return _MachineName; }
            set
            {
                if (_MachineName != value)
                {
                    SendPropertyChanging();
                    _MachineName = value;
                    SendPropertyChanged("MachineName");
                }
            }
        }

        [Column(Storage = "_ConnectionInformation", DbType = "NVarChar(MAX)", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public string ConnectionInformation
        {
            get { return _ConnectionInformation; }
            set
            {
                if (_ConnectionInformation != value)
                {
                    SendPropertyChanging();
                    _ConnectionInformation = value;
                    SendPropertyChanged("ConnectionInformation");
                }
            }
        }

        /// <summary>
        /// Together with LastConnected, connection state is excluded from conflict checks, so
        /// frequent writes to these columns do not collide with edits to other columns.
        /// </summary>
        [Column(Storage = "_IsConnected", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public bool IsConnected
        {
            get { return _IsConnected; }
            set
            {
                if (_IsConnected != value)
                {
                    SendPropertyChanging();
                    _IsConnected = value;
                    SendPropertyChanged("IsConnected");
                }
            }
        }

        [Column(Storage = "_LastConnected", DbType = "DateTime", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public DateTime? LastConnected
        {
            get { return _LastConnected; }
            set
            {
                // For example, assigning null when the field is already null raises nothing, but
                // assigning any date over null raises both events.
                if (_LastConnected != value)
                {
                    SendPropertyChanging();
                    _LastConnected = value;
                    SendPropertyChanged("LastConnected");
                }
            }
        }

        /// <summary>
        /// ApiVersion and Version are capped at 4000 characters, unlike the NVarChar(MAX) text
        /// columns above.
        /// </summary>
        [Column(Storage = "_ApiVersion", DbType = "NVarChar(4000)", UpdateCheck = UpdateCheck.Never)]
        public string ApiVersion
        {
            get { return _ApiVersion; }
            set
            {
                if (_ApiVersion != value)
                {
                    SendPropertyChanging();
                    _ApiVersion = value;
                    SendPropertyChanged("ApiVersion");
                }
            }
        }

        [Column(Storage = "_Version", DbType = "NVarChar(4000)", UpdateCheck = UpdateCheck.Never)]
        public string Version
        {
            get { return _Version; }
            set
            {
                if (_Version != value)
                {
                    SendPropertyChanging();
                    _Version = value;
                    SendPropertyChanged("Version");
                }
            }
        }

        [Column(Storage = "_InstallationId", DbType = "UniqueIdentifier", UpdateCheck = UpdateCheck.Never)]
        public Guid? InstallationId
        {
            get { return _InstallationId; }
            set
            {
                if (_InstallationId != value)
                {
                    SendPropertyChanging();
                    _InstallationId = value;
                    SendPropertyChanged("InstallationId");
                }
            }
        }

        /// <summary>
        /// The flag is a non-null bit, and like most columns here it is excluded from concurrency
        /// checks.
        /// </summary>
        [Column(Storage = "_ShowMultipleMachineWarning", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
        public bool ShowMultipleMachineWarning
        {
            get { return _ShowMultipleMachineWarning; }
            set
            {
                if (_ShowMultipleMachineWarning != value)
                {
                    SendPropertyChanging();
                    _ShowMultipleMachineWarning = value;
                    SendPropertyChanged("ShowMultipleMachineWarning");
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
    }

    /// <summary>
    /// Each column infers its database type from the CLR type, because no column gives a DbType.
    /// </summary>
    [Table(Name = "")]
    public class Cache : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        /// <summary>
        /// Region and Key together form the primary key, so two Cache objects with the same pair
        /// refer to the same row.
        /// </summary>
        private string _Region;
        private string _Key;
        /// <summary>
        /// Compared by reference in the setter, so changing bytes inside the current array raises
        /// no events.
        /// </summary>
        private byte[] _Value;
        private string _ExpirationMode;
        private DateTime _CreatedTime;
        /// <summary>
        /// A double, so the setter's != is exact. NaN never equals itself, so assigning NaN always
        /// raises both events, even when the field already holds NaN.
        /// </summary>
        private double _ExpirationTimeout;
        private DateTime _LastAccessedTime;
        private string _ValueType;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        [Column(Storage = "_Region", CanBeNull = false, IsPrimaryKey = true)]
        public string Region
        {
            get { return _Region; }
            set
            {
                if (_Region != value)
                {
                    SendPropertyChanging();
                    _Region = value;
                    SendPropertyChanged("Region");
                }
            }
        }

        [Column(Storage = "_Key", CanBeNull = false, IsPrimaryKey = true)]
        public string Key
        {
            get { return _Key; }
            set
            {
                if (_Key != value)
                {
                    SendPropertyChanging();
                    _Key = value;
                    SendPropertyChanged("Key");
                }
            }
        }

        [Column(Storage = "_Value", CanBeNull = false)]
        public byte[] Value
        {
            get { return _Value; }
            set
            {
                if (_Value != value)
                {
                    SendPropertyChanging();
                    _Value = value;
                    SendPropertyChanged("Value");
                }
            }
        }

        [Column(Storage = "_ExpirationMode", CanBeNull = false)]
        public string ExpirationMode
        {
            get { return _ExpirationMode; }
            set
            {
                if (_ExpirationMode != value)
                {
                    SendPropertyChanging();
                    _ExpirationMode = value;
                    SendPropertyChanged("ExpirationMode");
                }
            }
        }

        [Column(Storage = "_CreatedTime")]
        public DateTime CreatedTime
        {
            get { return _CreatedTime; }
            set
            {
                // DateTime equality compares ticks only. Assigning the same instant with a
                // different Kind raises nothing and leaves the stored Kind unchanged.
                if (_CreatedTime != value)
                {
                    SendPropertyChanging();
                    _CreatedTime = value;
                    SendPropertyChanged("CreatedTime");
                }
            }
        }

        [Column(Storage = "_ExpirationTimeout")]
        public double ExpirationTimeout
        {
            get { return _ExpirationTimeout; }
            set
            {
                if (_ExpirationTimeout != value)
                {
                    SendPropertyChanging();
                    _ExpirationTimeout = value;
                    SendPropertyChanged("ExpirationTimeout");
                }
            }
        }

        [Column(Storage = "_LastAccessedTime")]
        public DateTime LastAccessedTime
        {
            get { return _LastAccessedTime; }
            set
            {
                if (_LastAccessedTime != value)
                {
                    SendPropertyChanging();
                    _LastAccessedTime = value;
                    SendPropertyChanged("LastAccessedTime");
                }
            }
        }

        [Column(Storage = "_ValueType", CanBeNull = false)]
        public string ValueType
        {
            get { return _ValueType; }
            set
            {
                if (_ValueType != value)
                {
                    SendPropertyChanging();
                    _ValueType = value;
                    SendPropertyChanged("ValueType");
                }
            }
        }

        /// <summary>
        /// Shared empty-name arguments, as in DataGateway.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            PropertyChanging?.Invoke(this, emptyChangingEventArgs);
        }

        /// <summary>
        /// Allocates fresh arguments on each call so the property name is included.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
