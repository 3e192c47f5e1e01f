/*
 * Reports whether the assembly was built with the DEBUG symbol, as an override for the DebugMode
 * feature switch only; it stores no per-user overrides.
 */
using System.Diagnostics;
using Autofac.AttributeExtensions;
using Pelvazo.FeatureSwitching;

namespace GarmeFen.Portal.Helpers
{
    [SingleInstance(AsImplementedInterfaces = false)]
    public class DebugBuildOverrideProvider : IFeatureSwitchOverrideProvider
    {
        private bool _isDebugBuild;

        public DebugBuildOverrideProvider()
        {
            SetDebugMode();
        }

        /// <summary>
        /// The compiler removes calls to this method in non-DEBUG builds, so there _isDebugBuild
        /// keeps its default false.
        /// </summary>
        [Conditional("DEBUG")]
        void SetDebugMode()
        {
            _isDebugBuild = true;
        }

        public void InitializeUserOverrides()
        {
        }

        /// <summary>
        /// Null means no override for any other key, so other switches fall through to their normal
        /// values.
        /// </summary>
        public bool? GetOverride(string key)
        {
            if (key == FeatureSwitch.DebugMode.Key)
            {
                return _isDebugBuild;
            }
            return null;
        }

        public void Override(string key, bool value)
        {
        }

        public void ResetOverrides()
        {
        }
    }
}
