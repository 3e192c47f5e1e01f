/*
 * Collects the managed assemblies found in a directory and all its subdirectories. They are loaded
 * once, on the first access to Assemblies, and the same list is returned after that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Logging;

namespace GarmeFen.Portal.Helpers
{
    public class DirectoryAssemblyProvider : IDirectoryAssemblyProvider
    {
        private readonly Lazy<IReadOnlyList<Assembly>> _assemblies;

        public DirectoryAssemblyProvider(string directoryPath)
        {
            // Lazy's default thread-safe mode runs LoadAssemblies only once. An exception it
            // throws, such as for a missing directory, is cached and rethrown on every access.
            _assemblies = new Lazy<IReadOnlyList<Assembly>>(() => LoadAssemblies(directoryPath));
        }

        public IReadOnlyList<Assembly> Assemblies => _assemblies.Value;

        private static IReadOnlyList<Assembly> LoadAssemblies(string directoryPath)
        {
            using (Log.Logger.WithTiming(l => l.Information("Load assemblies")))
            {
                Log.Information("Looking for assemblies in {Path}", directoryPath);

                return Directory.EnumerateFiles(directoryPath, "*.dll", SearchOption.AllDirectories)
                                .Select(LoadAssembly)
                                .NotNull()
                                .Distinct()
                                .ToArray();
            }
        }

        private static Assembly LoadAssembly(string path)
        {
            try
            {
                // Loads by assembly identity rather than by file, so Distinct removes repeats when
                // the same identity appears in several files.
                return Assembly.Load(AssemblyName.GetAssemblyName(path));
            }
            catch (BadImageFormatException)
            {
                // Not .Net assembly
            }
            catch (Exception exception)
            {
                // File is probably locked
                Log.Verbose(exception, "Failed to load assembly at {AssemblyPath}", path);
            }


            // Null marks a file that could not be loaded; NotNull drops it.
            return null;
        }
    }
}
