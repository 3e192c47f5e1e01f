/*
 * Exposes one flag: whether the reporting feature is licensed.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core;

public interface IIsLicensedForReportingFeatureJudge
{
  bool IsLicensedForReportingFeature { get; }
}
