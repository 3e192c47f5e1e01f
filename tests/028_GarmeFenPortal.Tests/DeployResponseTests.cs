/*
 * Checks how DeployResponse.FromResult maps a DeployResult: a script-write failure is an error
 * whose status text is the write-script message and whose tooltip carries the failure text, while
 * success is not an error.
 */
using GarmeFen.Portal.Controls.UserControls.ResourceControls.DataSource;
using GarmeFen.Resources.Query.Deployment;
using Xunit;

namespace GarmeFen.Portal.Tests
{
    public class DeployResponseTests
    {
        [Fact]
        public void AFailedScriptWriteIsAnErrorWithTheExceptionAsTooltipAndSuccessIsNot()
        {
            var failed = DeployResponse.FromResult(new DeployResult(DeployToCubeStatus.ScriptWriteFailure, "disk full"));
            var succeeded = DeployResponse.FromResult(new DeployResult(DeployToCubeStatus.Success));

            Assert.True(failed.IsError);
            Assert.Equal(DeployToCubeText.Message_WriteScriptError, failed.StatusHtml);
            // Assert.Equal would also pass if both sides were null, so this confirms the resource
            // text really exists.
            Assert.NotNull(failed.StatusHtml);
            Assert.Equal("disk full", failed.StatusTooltip);
            Assert.False(succeeded.IsError);
            Assert.Equal(DeployToCubeText.Label_DeploySuccessful, succeeded.StatusHtml);
        }
    }
}
