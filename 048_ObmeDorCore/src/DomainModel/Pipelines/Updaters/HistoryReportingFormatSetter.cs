/*
 * Switches a history step's reporting format among three kinds: SCD, compensating and
 * snapshotting. Each Configure method checks the current settings. If the step already has the
 * requested kind, nothing happens; otherwise the helper first cleans up the current kind and then
 * configures the requested one. InitialConfigure goes straight to SCD configuration and does no
 * cleanup.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    internal class HistoryReportingFormatSetter : IHistoryReportingFormatSetter
    {
        /// <summary>
        /// Does the actual cleanup and configuration work. This class only decides which helper
        /// calls to make and in what order.
        /// </summary>
        private readonly IHistorySettingFormatHelper settingFormatHelper;

        public HistoryReportingFormatSetter(IHistorySettingFormatHelper settingFormatHelper)
        {
            this.settingFormatHelper = settingFormatHelper;
        }

        /// <summary>
        /// Calls SCD configuration directly, so the current format is neither inspected nor cleaned
        /// up first.
        /// </summary>
        public void InitialConfigure(IPipeline pipeline, IHistoryStep step)
        {
            settingFormatHelper.ConfigureScd(pipeline, step);
        }

        public void ConfigureCompensating(IPipeline pipeline, IHistoryStep step)
        {
            // In each branch, the current format is undone with its own settings object before the
            // new format is configured. Calling this again on a step that is already compensating
            // does nothing.
            step.ReportingSettings.Switch(scdSettings =>
                                          {
                                              settingFormatHelper.CleanUpScd(pipeline, step, scdSettings);
                                              settingFormatHelper.ConfigureCompensating(pipeline, step);
                                          },
                                          compensatingSettings =>
                                          {
                                              // No Op
                                          },
                                          snapshottingSettings =>
                                          {
                                              settingFormatHelper.CleanUpSnapshotting(pipeline, step,
                                                                                      snapshottingSettings);
                                              settingFormatHelper.ConfigureCompensating(pipeline, step);
                                          });
        }

        /// <summary>
        /// Mirrors ConfigureCompensating. A step in SCD or compensating format is cleaned up and
        /// then configured for snapshotting; a step that is already snapshotting is left as it is.
        /// </summary>
        public void ConfigureSnapshotting(IPipeline pipeline, IHistoryStep step)
        {
            step.ReportingSettings.Switch(scdSettings =>
                                          {
                                              settingFormatHelper.CleanUpScd(pipeline, step, scdSettings);
                                              settingFormatHelper.ConfigureSnapshotting(pipeline, step);
                                          },
                                          compensatingSettings =>
                                          {
                                              settingFormatHelper.CleanUpCompensating(pipeline, step,
                                                                                      compensatingSettings);
                                              settingFormatHelper.ConfigureSnapshotting(pipeline, step);
                                          },
                                          snapshottingSettings =>
                                          {
                                              // No Op
                                          });
        }

        /// <summary>
        /// Targets SCD. A step already in SCD format is left alone, so repeated calls, such as
        /// those from measure-group toggling, change nothing.
        /// </summary>
        public void ConfigureScd(IPipeline pipeline, IHistoryStep step)
        {
            step.ReportingSettings.Switch(scdSettings =>
                                          {
                                              // No Op
                                          },
                                          compensatingSettings =>
                                          {
                                              settingFormatHelper.CleanUpCompensating(pipeline, step, compensatingSettings);
                                              settingFormatHelper.ConfigureScd(pipeline, step);
                                          },
                                          snapshottingSettings =>
                                          {
                                              settingFormatHelper.CleanUpSnapshotting(pipeline, step,
                                                                                      snapshottingSettings);
                                              settingFormatHelper.ConfigureScd(pipeline, step);
                                          });
        }
    }
}
