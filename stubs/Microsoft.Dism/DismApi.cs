// Stand-in for the managed DISM API (Microsoft.Dism, not served), written from this code base's callers: the API
// must be initialised before a session to the running Windows image is opened; features are listed, read and
// enabled through the session.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Dism
{
    public enum DismLogLevel
    {
        LogErrors,
        LogErrorsWarnings,
        LogErrorsWarningsInfo
    }

    public enum DismPackageFeatureState
    {
        NotPresent,
        UninstallPending,
        Staged,
        Removed,
        Installed,
        InstallPending,
        Superseded,
        PartiallyInstalled
    }

    public class DismException : Exception
    {
        public DismException(string message) : base(message)
        {
        }
    }

    public sealed class DismSession : IDisposable
    {
        internal bool IsClosed { get; private set; }

        public void Dispose() => IsClosed = true;
    }

    public sealed class DismFeature
    {
        internal DismFeature(string featureName)
        {
            FeatureName = featureName;
        }

        public string FeatureName { get; }
    }

    public sealed class DismFeatureCollection : ReadOnlyCollection<DismFeature>
    {
        internal DismFeatureCollection(IList<DismFeature> features) : base(features)
        {
        }
    }

    public sealed class DismFeatureInfo
    {
        internal DismFeatureInfo(DismOnlineImage.Feature feature)
        {
            FeatureName = feature.Name;
            DisplayName = feature.DisplayName;
            Description = feature.Description;
            FeatureState = feature.State;
        }

        public string FeatureName { get; }

        public string DisplayName { get; }

        public string Description { get; }

        public DismPackageFeatureState FeatureState { get; }
    }

    public sealed class DismProgress
    {
        internal DismProgress(int current, int total)
        {
            Current = current;
            Total = total;
        }

        public int Current { get; }

        public int Total { get; }
    }

    public delegate void DismProgressCallback(DismProgress progress);

    public static class DismApi
    {
        private static bool _initialized;

        /// <summary>
        /// The log level is ignored and nothing is logged. DISM's own initialisation starts its log
        /// at that level.
        /// </summary>
        public static void Initialize(DismLogLevel logLevel) => _initialized = true;

        public static void Shutdown() => _initialized = false;

        public static void CleanupMountpoints() => EnsureInitialized();

        public static DismSession OpenOnlineSession()
        {
            EnsureInitialized();
            return new DismSession();
        }

        public static DismFeatureCollection GetFeatures(DismSession session)
        {
            EnsureOpen(session);
            return new DismFeatureCollection(DismOnlineImage.Features.Select(f => new DismFeature(f.Name)).ToList());
        }

        public static DismFeatureInfo GetFeatureInfo(DismSession session, string featureName)
        {
            EnsureOpen(session);
            return new DismFeatureInfo(Find(featureName));
        }

        /// <summary>Enables the feature, reporting progress; a feature that waits for a restart stays pending.</summary>
        public static void EnableFeatureByPackageName(DismSession session, string featureName, string packageName, bool limitAccess,
            bool enableAll, List<string> sourcePaths, DismProgressCallback progressCallback)
        {
            // Only the feature name is used here; the package name, limitAccess, enableAll and
            // source paths are ignored. DISM uses them to pick the package, to keep away from
            // Windows Update, to enable parent features and to find source files.
            EnsureOpen(session);
            var feature = Find(featureName);
            const int total = 100;
            // Progress jumps straight from 0 to 100, whereas DISM reports its actual steps as it
            // goes.
            progressCallback?.Invoke(new DismProgress(0, total));
            if (feature.State != DismPackageFeatureState.Installed && feature.State != DismPackageFeatureState.InstallPending)
                feature.State = feature.RestartOnEnable ? DismPackageFeatureState.InstallPending : DismPackageFeatureState.Installed;
            progressCallback?.Invoke(new DismProgress(total, total));
        }

        private static DismOnlineImage.Feature Find(string featureName)
            => DismOnlineImage.Features.FirstOrDefault(f => string.Equals(f.Name, featureName, StringComparison.OrdinalIgnoreCase))
               ?? throw new DismException($"The feature name '{featureName}' is unknown.");

        private static void EnsureInitialized()
        {
            if (!_initialized) throw new DismException("The DISM API has not been initialized.");
        }

        private static void EnsureOpen(DismSession session)
        {
            EnsureInitialized();
            if (session == null || session.IsClosed) throw new DismException("The DISM session is not open.");
        }
    }

    /// <summary>
    /// Stand-in only: the optional features of the running Windows image, which the real host holds. A set-up or
    /// test adds the features this machine has.
    /// </summary>
    public static class DismOnlineImage
    {
        internal static readonly List<Feature> Features = new List<Feature>();

        public static void AddFeature(string name, DismPackageFeatureState state, bool restartOnEnable = false)
            => Features.Add(new Feature { Name = name, DisplayName = name, Description = name, State = state, RestartOnEnable = restartOnEnable });

        public static void Clear() => Features.Clear();

        internal sealed class Feature
        {
            public string Name;
            public string DisplayName;
            public string Description;
            public DismPackageFeatureState State;
            public bool RestartOnEnable;
        }
    }
}
