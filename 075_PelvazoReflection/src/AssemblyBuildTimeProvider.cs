using System;
using System.IO;
using System.Reflection;

namespace Pelvazo.Reflection
{
    /// <summary>
    /// Takes an assembly's build time from its file's last write time (UTC).
    /// </summary>
    public class AssemblyBuildTimeProvider : IAssemblyBuildTimeProvider
    {
        public DateTime BuildTime(Assembly assembly)
        {
            return File.GetLastWriteTimeUtc(assembly.Location);
        }
    }
}
