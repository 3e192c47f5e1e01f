// Stand-in for Microsoft.AnalysisServices (AMO, not served), written from 030's ASExtension: the server's CLR
// assemblies (cube extensions) with their files, version annotation and permissions. Dropping or updating one
// needs a connected server, which a stand-in never has (Connect fails: no Analysis Services here).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AnalysisServices
{
    public partial class Server
    {
        public AssemblyCollection Assemblies { get; } = new AssemblyCollection();
    }

    public abstract class Assembly : MajorObject
    {
        public ImpersonationInfo ImpersonationInfo { get; set; }

        public void Drop(DropOptions options)
        {
            ConnectedServer();
        }
    }

    public class ClrAssembly : Assembly
    {
        public PermissionSet PermissionSet { get; set; } = PermissionSet.Safe;

        public List<ClrAssemblyFile> Files { get; } = new List<ClrAssemblyFile>();
    }

    public class ClrAssemblyFile
    {
        public ClrAssemblyFile(string name, ClrAssemblyFileType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public ClrAssemblyFileType Type { get; }

        /// <summary>The file's content blocks (base64 text, as the server's XMLA carries them).</summary>
        public List<string> Data { get; } = new List<string>();
    }

    public sealed class AssemblyCollection : IEnumerable<Assembly>
    {
        private readonly List<Assembly> _assemblies = new List<Assembly>();

        public Assembly FindByName(string name) => _assemblies.FirstOrDefault(a => a.Name == name);

        public bool ContainsName(string name) => FindByName(name) != null;

        public Assembly GetByName(string name) =>
            FindByName(name) ?? throw new AmoException($"The assembly '{name}' was not found on the server.");

        /// <summary>Adds a new CLR assembly whose name and id are the name.</summary>
        public ClrAssembly Add(string name)
        {
            var assembly = new ClrAssembly { Name = name, ID = name };
            _assemblies.Add(assembly);
            return assembly;
        }

        public IEnumerator<Assembly> GetEnumerator() => _assemblies.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class ImpersonationInfo
    {
        public ImpersonationInfo(ImpersonationMode impersonationMode)
        {
            ImpersonationMode = impersonationMode;
        }

        public ImpersonationMode ImpersonationMode { get; set; }
    }

    public enum ImpersonationMode
    {
        Default,
        ImpersonateAccount,
        ImpersonateAnonymous,
        ImpersonateCurrentUser,
        ImpersonateServiceAccount,
    }

    public enum PermissionSet
    {
        Safe,
        ExternalAccess,
        Unrestricted,
    }

    public enum ClrAssemblyFileType
    {
        Main,
        Dependent,
        Debug,
    }

    public enum DropOptions
    {
        Default,
        AlterOrDeleteDependents,
        IgnoreFailures,
    }
}
