/*
 * Reports whether Graph directory access is available and enabled, and whether the server is Azure
 * Analysis Services. It also exposes the graph access wrapped in Maybe.
 */
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace ObmeDor.UI.ModelSecurity.RoleMember
{
    public interface ITabularEntraIdGraphAccessProvider
    {
        Maybe<IMicrosoftGraphApiDirectoryAccess> GraphAccess { get; }
        
        bool IsAvailable { get; }
        
        bool IsAzureAnalysisServices { get; }

        bool IsEntraIdDirectoryAccessEnabled { get; }
    }
}
