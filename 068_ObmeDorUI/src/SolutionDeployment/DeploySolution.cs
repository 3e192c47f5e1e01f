/*
 * Runs one solution deployment from the solution upgrade folder and reduces the outcome to a
 * success flag. The solution key setting is used both to look up licensed modules and to identify
 * the solution. Names come from the settings-backed names provider, the upgrade is not forced, and
 * the post-upgrade step processes the published model. Both success responses give true, an error
 * response gives false, and any exception is logged and also gives false, so nothing is thrown to
 * the caller.
 */
using Autofac.AttributeExtensions;
using Serilog;
using System.Threading.Tasks;
using GarmeFen.Core.Security;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core.SolutionDeployment;

namespace ObmeDor.UI.SolutionDeployment
{
    [InstancePerDependency]
    public class DeploySolution : IDeploySolution
    {
        private readonly ISolutionUpgradeFolder solutionUpgradeFolder;
        private readonly IFromSettingsSolutionNamesProvider namesProvider;
        private readonly SolutionKeySetting solutionKeySetting;
        private readonly ISolutionModuleLicensing solutionModuleLicensing;
        private readonly ILogger logger;
        private readonly Organization organization;
        private readonly IUserProvider userProvider;

        public DeploySolution(
            ISolutionUpgradeFolder solutionUpgradeFolder,
            IFromSettingsSolutionNamesProvider namesProvider,
            SolutionKeySetting solutionKeySetting,
            ISolutionModuleLicensing solutionModuleLicensing,
            ILogger logger,
            Organization organization,
            IUserProvider userProvider)
        {
            this.solutionUpgradeFolder = solutionUpgradeFolder;
            this.namesProvider = namesProvider;
            this.solutionKeySetting = solutionKeySetting;
            this.solutionModuleLicensing = solutionModuleLicensing;
            this.logger = logger;
            this.organization = organization;
            this.userProvider = userProvider;
        }

        public async Task<bool> Deploy()
        {
            try
            {
                // Read once into a local, so the licensing lookup and the deployment run receive
                // the same key.
                var solutionKey = this.solutionKeySetting.Value;
                // Match needs one handler per response type; the success handlers ignore their
                // payload, so any process information in a success-with-process response goes no
                // further than this method.
                return (await this.solutionUpgradeFolder.RunDeployFromSolution(
                    this.userProvider.User,
                    this.solutionModuleLicensing.GetLicensedModules(solutionKey),
                    solutionKey,
                    this.namesProvider,
                    new ForceUpgrade(false),
                    PostUpgradeProcedure.ProcessOnPublishedModel,
                    this.organization)).Match(
                    (SolutionUpgradeSuccessResponse success) => { return true; },
                    (SolutionUpgradeSuccessWithProcessResponse successWithProcessInfo) => { return true; },
                    (SolutionUpgradeErrorResponse error) => false);
            }
            catch (System.Exception e)
            {
                this.logger.Error(e, "Failed to deploy solution");
                return false;
            }
        }
    }
}
