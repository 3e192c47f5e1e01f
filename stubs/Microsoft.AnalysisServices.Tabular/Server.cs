// Stand-in for Microsoft.AnalysisServices.Tabular (TOM, not served), written from this code base's callers: the
// tabular server with its databases and server roles, and a database holding one model. No Analysis Services
// instance is reachable from here: Connect fails (Microsoft.AnalysisServices.ConnectionException), and sending a
// database's changes (Update, Drop, Model.SaveChanges) needs a connected server, so those fail the same way.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AnalysisServices.Tabular
{
    public class Server : Microsoft.AnalysisServices.Core.Server
    {
        public Server()
        {
            Databases = new DatabaseCollection(this);
        }

        public DatabaseCollection Databases { get; }

        /// <summary>The server's administrative roles visible to the connected user.</summary>
        public RoleCollection Roles { get; } = new RoleCollection();
    }

    public sealed class Role
    {
        public string Name { get; set; }
        public string ID { get; set; }
    }

    public sealed class RoleCollection : IEnumerable<Role>
    {
        private readonly List<Role> _roles = new List<Role>();

        public int Count => _roles.Count;

        public void Add(Role role) => _roles.Add(role);

        public IEnumerator<Role> GetEnumerator() => _roles.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class DatabaseCollection : IEnumerable<Database>
    {
        private readonly List<Database> _databases = new List<Database>();
        private readonly Server _server;

        internal DatabaseCollection(Server server)
        {
            _server = server;
        }

        public int Count => _databases.Count;

        public Database this[int index] => _databases[index];

        public Database Find(string id) => _databases.FirstOrDefault(d => string.Equals(d.ID, id, StringComparison.OrdinalIgnoreCase));

        public Database FindByName(string name) => _databases.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));

        public Database GetByName(string name) =>
            FindByName(name) ?? throw new AmoException($"The database '{name}' was not found on the server.");

        public bool ContainsName(string name) => FindByName(name) != null;

        public bool Contains(string id) => Find(id) != null;

        public Database Add(Database database)
        {
            if (database.Name != null && ContainsName(database.Name))
            {
                throw new ArgumentException($"The server already has a database named '{database.Name}'.");
            }

            database.Server = _server;
            _databases.Add(database);
            return database;
        }

        public void Remove(Database database)
        {
            if (_databases.Remove(database))
            {
                database.Server = null;
            }
        }

        public IEnumerator<Database> GetEnumerator() => ((IEnumerable<Database>)_databases.ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Database : IDisposable
    {
        private Model _model;

        public string Name { get; set; }
        public string ID { get; set; }
        public int CompatibilityLevel { get; set; }
        public CompatibilityMode CompatibilityMode { get; set; } = CompatibilityMode.AnalysisServices;
        public StorageEngineUsed StorageEngineUsed { get; set; }
        public long EstimatedSize { get; set; }
        public DateTime LastProcessed { get; set; }
        public DateTime LastUpdate { get; set; }
        public Server Server { get; internal set; }

        public Model Model
        {
            get => _model;
            set
            {
                if (_model != null)
                {
                    _model.Database = null;
                }

                _model = value;
                if (value != null)
                {
                    value.Database = this;
                }
            }
        }

        public void Update()
        {
            Update(UpdateOptions.Default);
        }

        /// <summary>
        /// Apart from the connection check, the options argument is ignored and nothing is sent.
        /// AMO's Update writes the database definition to the server, and the options decide how
        /// far dependent objects are expanded or altered.
        /// </summary>
        public void Update(UpdateOptions options)
        {
            EnsureConnected();
        }

        public void Drop()
        {
            EnsureConnected();
            Server.Databases.Remove(this);
        }

        /// <summary>
        /// The body is empty, so nothing is released and the database stays in its server's
        /// collection.
        /// </summary>
        public void Dispose()
        {
        }

        internal void EnsureConnected()
        {
            if (Server == null || !Server.Connected)
            {
                throw new ConnectionException($"The database '{Name}' is not connected to a server.");
            }
        }
    }

    public class Model : NamedMetadataObject
    {
        public Model()
        {
            Tables = new TableCollection(this);
            Relationships = new RelationshipCollection(this);
            Roles = new ModelRoleCollection(this);
            DataSources = new DataSourceCollection(this);
        }

        public Database Database { get; internal set; }
        public string Description { get; set; }
        public bool DiscourageImplicitMeasures { get; set; }
        public TableCollection Tables { get; }
        public RelationshipCollection Relationships { get; }
        public ModelRoleCollection Roles { get; }
        public DataSourceCollection DataSources { get; }

        /// <summary>The refresh asked for on the next save.</summary>
        public RefreshType? RequestedRefresh { get; private set; }

        /// <summary>
        /// This only records the type. In TOM it queues a model refresh that is sent with the next
        /// SaveChanges, and SaveChanges in this stub does not clear the recorded type.
        /// </summary>
        public void RequestRefresh(RefreshType type)
        {
            RequestedRefresh = type;
        }

        /// <summary>
        /// This only checks that a connected database owns the model. Nothing is sent and no result
        /// is returned. TOM's SaveChanges sends the pending changes and queued refreshes, and it
        /// returns a ModelOperationResult.
        /// </summary>
        public void SaveChanges()
        {
            if (Database == null)
            {
                throw new InvalidOperationException("The model does not belong to a database.");
            }

            Database.EnsureConnected();
        }
    }
}
