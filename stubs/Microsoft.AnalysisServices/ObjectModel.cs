// Stand-in for Microsoft.AnalysisServices (AMO, not served), written from this code base's callers: the
// multidimensional server with its databases, and the database's data sources, data source views, cubes and
// dimensions, each a model component carrying annotations (XML values). No Analysis Services instance is reachable
// from here: Connect fails (ConnectionException) and a database's Update needs a connected server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

namespace Microsoft.AnalysisServices
{
    public partial class Server : Microsoft.AnalysisServices.Core.Server
    {
        public Server()
        {
            Databases = new DatabaseCollection(this);
            // Roles added here get no parent, so Update on a server role always throws
            // ConnectionException, because ConnectedServer finds no Database above it; AMO sends a
            // server role's changes to the connected server.
            Roles = new ModelComponentCollection<Role>(null);
        }

        public DatabaseCollection Databases { get; }

        /// <summary>The server's own roles (its administrators), as the signed-in account may see them.</summary>
        public ModelComponentCollection<Role> Roles { get; }

        public CompatibilityMode CompatibilityMode { get; set; }
    }

    public interface IMajorObject
    {
        string Name { get; set; }
        string ID { get; set; }
    }

    public abstract class ModelComponent
    {
        public string Name { get; set; }
        public string ID { get; set; }
        public string Description { get; set; }
        public AnnotationCollection Annotations { get; } = new AnnotationCollection();
        public ModelComponent Parent { get; internal set; }
    }

    public abstract class MajorObject : ModelComponent, IMajorObject
    {
        /// <summary>Sends the object's changes to the server it belongs to; it must be connected.</summary>
        public void Update()
        {
            // In this stub Update only checks the connection, throwing ConnectionException where
            // there is none, and sends nothing; AMO's Update writes the object's changes to the
            // server.
            ConnectedServer();
        }

        internal Server ConnectedServer()
        {
            var component = (ModelComponent)this;
            while (component != null && !(component is Database))
            {
                component = component.Parent;
            }

            var server = ((Database)component)?.Server;
            if (server == null || !server.Connected)
            {
                throw new ConnectionException($"'{Name}' is not connected to a server.");
            }

            return server;
        }
    }

    public partial class Role : MajorObject
    {
    }

    public sealed class Annotation
    {
        public Annotation()
        {
        }

        public Annotation(string name, XmlNode value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>An annotation whose value is the text.</summary>
        public Annotation(string name, string text)
            : this(name, new XmlDocument().CreateTextNode(text))
        {
        }

        public string Name { get; set; }
        public XmlNode Value { get; set; }
    }

    public sealed class AnnotationCollection : IEnumerable<Annotation>
    {
        private readonly List<Annotation> _annotations = new List<Annotation>();

        public int Count => _annotations.Count;

        public Annotation this[string name] =>
            Find(name) ?? throw new KeyNotFoundException($"No annotation named '{name}'.");

        public Annotation Find(string name) => _annotations.FirstOrDefault(a => a.Name == name);

        public bool Contains(string name) => Find(name) != null;

        public Annotation Add(string name, XmlNode value)
        {
            var annotation = new Annotation(name, value);
            _annotations.Add(annotation);
            return annotation;
        }

        public Annotation Add(string name, string text) => Add(name, TextNode(text));

        public Annotation Add(Annotation annotation)
        {
            _annotations.Add(annotation);
            return annotation;
        }

        /// <summary>Sets the annotation's value to the text, adding the annotation where it is missing.</summary>
        public void SetText(string name, string text)
        {
            var annotation = Find(name);
            if (annotation == null)
            {
                Add(name, text);
            }
            else
            {
                annotation.Value = TextNode(text);
            }
        }

        private static XmlNode TextNode(string text) => new XmlDocument().CreateTextNode(text);

        public void Remove(string name)
        {
            _annotations.RemoveAll(a => a.Name == name);
        }

        public IEnumerator<Annotation> GetEnumerator() => _annotations.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Objects of one kind held by a parent, found by position, id or name.</summary>
    public partial class ModelComponentCollection<T> : IEnumerable<T> where T : ModelComponent
    {
        private readonly List<T> _items = new List<T>();
        private readonly ModelComponent _parent;

        internal ModelComponentCollection(ModelComponent parent)
        {
            _parent = parent;
        }

        public int Count => _items.Count;

        public T this[int index] => _items[index];

        public T this[string id] => Find(id) ?? throw new KeyNotFoundException($"No object with id '{id}'.");

        public T Find(string id) => _items.FirstOrDefault(i => i.ID == id);

        public T FindByName(string name) => _items.FirstOrDefault(i => i.Name == name);

        public bool Contains(string id) => Find(id) != null;

        public bool ContainsName(string name) => FindByName(name) != null;

        /// <summary>Adds a new object whose name and id are the name.</summary>
        public T Add(string name)
        {
            var item = (T)Activator.CreateInstance(typeof(T));
            item.Name = name;
            item.ID = name;
            return Add(item);
        }

        public T AddNew(string name) => Add(name);

        public T Add(T item)
        {
            // Add takes any item, even one whose id or name is already in the collection, and then
            // Find and FindByName return the first match; AMO's collections reject a duplicate.
            item.Parent = _parent;
            _items.Add(item);
            return item;
        }

        public void Remove(T item)
        {
            if (_items.Remove(item))
            {
                item.Parent = null;
            }
        }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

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

        public Database Find(string id) => _databases.FirstOrDefault(d => d.ID == id);

        public Database FindByName(string name) => _databases.FirstOrDefault(d => d.Name == name);

        public Database GetByName(string name) =>
            FindByName(name) ?? throw new AmoException($"The database '{name}' was not found on the server.");

        public bool ContainsName(string name) => FindByName(name) != null;

        public Database Add(string name)
        {
            return Add(new Database(name, name));
        }

        internal void Remove(Database database) => _databases.Remove(database);

        public Database Add(Database database)
        {
            database.Server = _server;
            _databases.Add(database);
            return database;
        }

        public IEnumerator<Database> GetEnumerator() => _databases.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class Database : MajorObject, IDisposable
    {
        public Database()
        {
            DataSources = new ModelComponentCollection<DataSource>(this);
            DataSourceViews = new ModelComponentCollection<DataSourceView>(this);
            Cubes = new ModelComponentCollection<Cube>(this);
            Dimensions = new ModelComponentCollection<Dimension>(this);
        }

        public Database(string name, string id) : this()
        {
            Name = name;
            ID = id;
        }

        public Server Server { get; internal set; }
        public AnalysisState State { get; set; } = AnalysisState.Unprocessed;
        public ModelComponentCollection<DataSource> DataSources { get; }
        public ModelComponentCollection<DataSourceView> DataSourceViews { get; }
        public ModelComponentCollection<Cube> Cubes { get; }
        public ModelComponentCollection<Dimension> Dimensions { get; }

        /// <summary>Deletes the database from its server.</summary>
        public void Drop()
        {
            // After the connection check, Drop only removes the database from the in-memory
            // server's Databases; no server is told of it, whereas AMO deletes the database on the
            // server.
            ConnectedServer().Databases.Remove(this);
        }

        /// <summary>Writes the database to a backup file on the server.</summary>
        public void Backup(string file)
        {
            // In this stub Backup only checks the connection and writes no file, and the path is
            // ignored; AMO writes the backup file on the server.
            ConnectedServer();
        }

        public void Dispose()
        {
        }
    }

    public class DataSource : MajorObject
    {
        public string ConnectionString { get; set; }
    }

    public class DataSourceView : MajorObject
    {
        public DataSet Schema { get; set; } = new DataSet();
    }

    public partial class Cube : MajorObject, IDisposable
    {
        public void Dispose()
        {
        }

        public ModelComponentCollection<MdxScript> MdxScripts { get; private set; }

        /// <summary>The script the cube's calculations run from: its first.</summary>
        public MdxScript DefaultMdxScript => MdxScripts.Count == 0 ? null : MdxScripts[0];
    }

    public class MdxScript : MajorObject
    {
        public List<Command> Commands { get; } = new List<Command>();
    }

    /// <summary>One MDX script command (its text holds one or more MDX statements).</summary>
    public class Command
    {
        public Command()
        {
        }

        public Command(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public enum AnalysisState
    {
        Processed = 0,
        PartiallyProcessed = 1,
        Unprocessed = 2,
    }

    public partial class Dimension : MajorObject, IDisposable
    {
        public void Dispose()
        {
        }
    }
}
