/*
 * Chooses how many Analysis Services cube-processing operations may run in parallel. Outside the
 * cloud, the caller's processing options decide. In the cloud, the value is 1 unless a core switch
 * allows configuring it. When that switch is on, a second switch picks between the options' value
 * and the injected application-level setting.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.AnalyticEngine.AnalysisServices;
using ObmeDor.Core;

namespace ObmeDor.UI.ModelServers;

[SingleInstance]
public class AnalysisServicesMaxParallelProvider {
  private readonly IIsInCloudSetting mInCloudSetting;
  private readonly AnalysisServicesMaxParallel mAnalysisServicesMaxParallel;

  public AnalysisServicesMaxParallelProvider(
    IIsInCloudSetting isInCloudSetting,
    AnalysisServicesMaxParallel analysisServicesMaxParallel
  ) {
    mInCloudSetting = isInCloudSetting;
    mAnalysisServicesMaxParallel = analysisServicesMaxParallel;
  }

  public int GetMaxParallel(IAnalysisServicesProcessingOptions analysisServicesProcessingOptions)
    => !mInCloudSetting.Value
      ? analysisServicesProcessingOptions.MaxParallel
      : GetCloudMaxParallel(analysisServicesProcessingOptions);

  private int GetCloudMaxParallel(IAnalysisServicesProcessingOptions analysisServicesProcessingOptions) {
    if (!ModellerCoreSwitch.AllowConfigurationOfMaxParallelForCubeProcessing.Enabled) {
      return 1;
    }

    // Both settings are read on every call, so later changes to them take effect without a new
    // provider instance.
    return !GarmeFen.Core.CoreSwitch.AnalysisServicesMaxParallelApplicationSetting.Enabled
      ? analysisServicesProcessingOptions.MaxParallel
      : mAnalysisServicesMaxParallel.Value;
  }
}
