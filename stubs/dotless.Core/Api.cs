// Stand-in for dotless (assembly dotless.Core), which isn't served: the public surface 085 calls.
// Written from those callers: LessEngine(parser, logger, compress, debug, disableVariableRedefines,
// disableColorCompression, keepFirstSpecialComment, plugins).TransformToCss(less, fileName), Parser.Importer,
// Importer.Import(Import) -> ImportAction, ILogger, IFunctionPlugin.GetFunctions(), GenericPluginConfigurator<T>,
// Function.Evaluate(Env) with Arguments/Location, Guard, and the tree nodes Color, Number, Quoted.
using System;
using System.Collections.Generic;
using dotless.Core.Exceptions;
using dotless.Core.Importers;
using dotless.Core.Loggers;
using dotless.Core.Parser.Infrastructure;
using dotless.Core.Parser.Infrastructure.Nodes;
using dotless.Core.Plugins;

namespace dotless.Core
{
    /// <summary>Compiles LESS source to CSS; errors go to the logger and yield an empty result.</summary>
    public class LessEngine
    {
        public Parser.Parser Parser { get; }
        public ILogger Logger { get; }
        public bool Compress { get; }
        public bool Debug { get; }
        public bool DisableVariableRedefines { get; }
        public bool DisableColorCompression { get; }
        public bool KeepFirstSpecialComment { get; }
        public IEnumerable<IPluginConfigurator> Plugins { get; }

        public LessEngine(Parser.Parser parser, ILogger logger, bool compress, bool debug, bool disableVariableRedefines,
            bool disableColorCompression, bool keepFirstSpecialComment, IEnumerable<IPluginConfigurator> plugins)
        {
            Parser = parser ?? new Parser.Parser();
            Logger = logger;
            Compress = compress;
            Debug = debug;
            DisableVariableRedefines = disableVariableRedefines;
            DisableColorCompression = disableColorCompression;
            KeepFirstSpecialComment = keepFirstSpecialComment;
            // Debug, DisableVariableRedefines and KeepFirstSpecialComment are stored but never
            // read in this stub, whereas dotless's engine acts on them when it compiles.
            Plugins = plugins ?? Array.Empty<IPluginConfigurator>();
        }

        public string TransformToCss(string source, string fileName)
        {
            try
            {
                var env = new Env { Compress = Compress, DisableColorCompression = DisableColorCompression };
                foreach (var configurator in Plugins)
                    if (configurator.CreatePlugin() is IFunctionPlugin functions)
                        foreach (var f in functions.GetFunctions())
                            env.Functions[f.Key] = f.Value;
                var root = Parser.Parse(source ?? string.Empty, fileName);
                return new Parser.Compiler(env, Parser).Compile(root);
            }
            catch (ParserException ex)
            {
                Logger?.Error(ex.Message);
                return string.Empty;
            }
        }
    }
}

namespace dotless.Core.Loggers
{
    public enum LogLevel { Debug = 1, Info, Warn, Error }

    public interface ILogger
    {
        void Log(LogLevel level, string message);
        void Info(string message);
        void Info(string message, params object[] args);
        void Debug(string message);
        void Debug(string message, params object[] args);
        void Warn(string message);
        void Warn(string message, params object[] args);
        void Error(string message);
        void Error(string message, params object[] args);
    }
}

namespace dotless.Core.Importers
{
    public enum ImportAction { ImportFile, ImportCss, LeaveImport, ImportNothing }

    public interface IImporter
    {
        ImportAction Import(Parser.Tree.Import import);
    }

    /// <summary>Decides what an @import does. This replacement reads no files: only the decision is taken.</summary>
    public class Importer : IImporter
    {
        public virtual ImportAction Import(Parser.Tree.Import import) => ImportAction.LeaveImport;
    }
}

namespace dotless.Core.Plugins
{
    public interface IPlugin { }

    public interface IFunctionPlugin : IPlugin
    {
        Dictionary<string, Type> GetFunctions();
    }

    public interface IPluginConfigurator
    {
        IPlugin CreatePlugin();
    }

    public class GenericPluginConfigurator<T> : IPluginConfigurator where T : IPlugin, new()
    {
        public IPlugin CreatePlugin() => new T();
    }
}

namespace dotless.Core.Exceptions
{
    public class ParserException : Exception
    {
        public ParserException(string message) : base(message) { }
    }
}

namespace dotless.Core.Utils
{
    using dotless.Core.Parser;

    public static class Guard
    {
        public static void ExpectNumArguments(int expected, int actual, object caller, NodeLocation location)
        {
            if (expected != actual)
                throw new ParserException($"Expected {expected} arguments in function '{Name(caller)}', found {actual}{At(location)}");
        }

        public static void ExpectNode<T>(Node node, object caller, NodeLocation location) where T : Node
        {
            if (node is not T)
                throw new ParserException($"Expected {typeof(T).Name} in function '{Name(caller)}', found {node}{At(location)}");
        }

        static string Name(object caller) => caller is dotless.Core.Parser.Functions.Function f ? f.Name : caller?.GetType().Name;
        static string At(NodeLocation location) => location == null ? "" : $" on line {location.Line}";
    }
}

namespace dotless.Core.Parser.Infrastructure
{
    /// <summary>The evaluation environment: options and the functions plug-ins add.</summary>
    public class Env
    {
        public bool Compress { get; set; }
        public bool DisableColorCompression { get; set; }
        public Dictionary<string, Type> Functions { get; } = new(StringComparer.Ordinal);
    }
}

namespace dotless.Core.Parser.Functions
{
    using dotless.Core.Parser;
    using dotless.Core.Parser.Infrastructure;

    /// <summary>A LESS function; plug-ins derive from it and the compiler sets Arguments before Evaluate.</summary>
    public abstract class Function
    {
        public string Name { get; internal set; }
        public List<Node> Arguments { get; set; } = new();
        public NodeLocation Location { get; set; }

        protected abstract Node Evaluate(Env env);

        internal Node Call(string name, Env env, List<Node> arguments, NodeLocation location)
        {
            Name = name;
            Arguments = arguments;
            Location = location;
            return Evaluate(env);
        }
    }
}
