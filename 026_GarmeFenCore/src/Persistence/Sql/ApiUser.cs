/*
 * Maps each row of dbo.ApiUsers to an ApiUser object through LINQ to SQL column attributes, with
 * every column backed by a private field named in its Storage setting. Every setter follows the
 * same order: it skips the work if the value is equal, then raises PropertyChanging, stores the
 * value, and raises PropertyChanged with the property's name. This lets a DataContext that tracks
 * the object record its original state before any field changes.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace GarmeFen.Core.Persistence.Sql
{
    [Table(Name = "dbo.ApiUsers")]
    public class ApiUser : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Every PropertyChanging raise reuses this one instance, so no argument object is
        /// allocated per setter call; its empty name does not say which property is about to
        /// change.
        /// </summary>
        private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

        private Guid _Id;
        /// <summary>
        /// A byte array, so the setter's != compares references: assigning a new array with
        /// identical bytes still raises both events, while editing the stored array in place raises
        /// none.
        /// </summary>
        private byte[] _PasswordHash;
        private byte[] _Salt;
        private int _Iterations;
        private string _Username;
        private string _DisplayName;
        private Guid _OrganizationId;
        private string _Password;

        public event PropertyChangingEventHandler PropertyChanging;
        public event PropertyChangedEventHandler PropertyChanged;

        [Column(Storage = "_Id", DbType = "UniqueIdentifier NOT NULL", IsPrimaryKey = true)]
        public Guid Id
        {
            get { return _Id; }
            set
            {
                // Assigning an equal value raises no events, so the object is not reported as
                // changed.
                if (_Id != value)
                {
                    // Raised before the field is written, so listeners still see the old value
                    // when the event fires.
                    SendPropertyChanging();
                    _Id = value;
                    SendPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// UpdateCheck.Never keeps this column out of the optimistic concurrency WHERE clause on
        /// update, so a concurrent change to the hash raises no conflict.
        /// </summary>
        [Column(Storage = "_PasswordHash", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public byte[] PasswordHash
        {
            get { return _PasswordHash; }
            set
            {
                if (_PasswordHash != value)
                {
                    SendPropertyChanging();
                    _PasswordHash = value;
                    SendPropertyChanged("PasswordHash");
                }
            }
        }

        [Column(Storage = "_Salt", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
        public byte[] Salt
        {
            get { return _Salt; }
            set
            {
                if (_Salt != value)
                {
                    SendPropertyChanging();
                    _Salt = value;
                    SendPropertyChanged("Salt");
                }
            }
        }

        [Column(Storage = "_Iterations", DbType = "Int NOT NULL")]
        public int Iterations
        {
            get { return _Iterations; }
            set
            {
                if (_Iterations != value)
                {
                    SendPropertyChanging();
                    _Iterations = value;
                    SendPropertyChanged("Iterations");
                }
            }
        }

        [Column(Storage = "_Username", DbType = "NVARCHAR(200)", CanBeNull = false)]
        public string Username
        {
            get { return _Username; }
            set
            {
                if (_Username != value)
                {
                    SendPropertyChanging();
                    _Username = value;
                    SendPropertyChanged("Username");
                }
            }
        }

        [Column(Storage = "_DisplayName", DbType = "NVARCHAR(200)", CanBeNull = false)]
        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                if (_DisplayName != value)
                {
                    SendPropertyChanging();
                    _DisplayName = value;
                    SendPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// No DbType is given, so the column's database type is left to be inferred from Guid.
        /// </summary>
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

        [Column(Storage = "_Password", DbType = "NVARCHAR(200)", UpdateCheck = UpdateCheck.Never)]
        public string Password
        {
            get { return _Password; }
            set
            {
                if (_Password != value)
                {
                    SendPropertyChanging();
                    _Password = value;
                    SendPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// Protected and virtual, so a subclass can intercept the notification that the setters
        /// raise before each write.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            PropertyChanging?.Invoke(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            // A new argument object is built per call because, unlike the changing event, it
            // carries the property's name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
