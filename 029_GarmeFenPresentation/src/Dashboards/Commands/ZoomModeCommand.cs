/*
 * Implements the command interface with Execute and Revert bodies that change nothing.
 */
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Dashboards.Commands
{
    public class ZoomModeCommand : ICommand
    {
        public void Execute()
        {
        }

        public void Revert()
        {
        }
    }
}
