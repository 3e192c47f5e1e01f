/*
 * Declares the MaxModelProcessingSourceThreads integer system setting, with its store key, a
 * minimum of 0, an environment-dependent default and captions from CoreSettingsText.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.Core.DomainModel
{
    [SingleInstance]
    public class MaxModelProcessingSourceThreads : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        private const int DefaultInCloud = 2;

        public MaxModelProcessingSourceThreads(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "MaxModelProcessingSourceThreads";
        /// <summary>
        /// The default is 2 when the static in-cloud flag is set and 0 otherwise.
        /// </summary>
        protected override int DefaultValue => IsInCloudStaticSetting.Instance.Value ? DefaultInCloud : 0;
        public override int Minimum => 0;
        /// <summary>
        /// The setting is hidden in cloud, the same condition under which the default is 2.
        /// </summary>
        public override bool HideInCloud => true;
        public string Category => CoreSettingsText.cPerformance;
        public string Caption => CoreSettingsText.MaxModelProcessingSourceThreadsCaption;
        public string Description => CoreSettingsText.MaxModelProcessingSourceThreadsDescription;
    }
}
