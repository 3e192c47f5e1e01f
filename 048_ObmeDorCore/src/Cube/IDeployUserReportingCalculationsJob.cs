/*
 * Extends IJob with three read-only results: deployed calculation captions as localizable strings,
 * a sequence of deployment failure records, and a not-supported exception held as a property
 * value.
 */
using System;
using System.Text.Json;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.Cube
{
    public interface IDeployUserReportingCalculationsJob: IJob
    {
        IEnumerable<LocalizableString> DeployedCalculations { get; }
        IEnumerable<DeployReportingCalculationFailure> FailedDeployments { get; }
        DeployToCubeNotSupportedException NotSupportedException { get; }
    }
}
