/*
 * Declares one void operation taking an existing Folder and a new Folder.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade;

public interface ISolutionUpgradeDatePipelineConfigurer
{
    void ConfigureDatePipelines(Folder existingFolder, Folder newFolder);
}
