using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal
{
    /// <summary>
    /// Builds the report resource of an upgrade (UpgradeReportBuilder): after the resources of an organization were
    /// upgraded (AllResourcesUpgrader) or an import was upgraded (BuildImportUpgradeReport); null when there is nothing
    /// to report.
    /// </summary>
    public interface IUpgradeReportBuilder
    {
        Resource? BuildReport(IEnumerable<(XElement content, ResourceProperties properties)> resources, string organizationName, IBrandingParameters brandingParameters);

        Resource? BuildReport(IEnumerable<Resource> resources, string importName, IBrandingParameters brandingParameters);
    }
}
