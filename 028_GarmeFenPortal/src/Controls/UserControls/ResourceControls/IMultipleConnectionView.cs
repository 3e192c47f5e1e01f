/*
 * A view that exposes which of its cube connections is the current one.
 */
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    internal interface IMultipleConnectionView
    {
        ICubeConnectionInfo CurrentConnection { get; }
    }
}
