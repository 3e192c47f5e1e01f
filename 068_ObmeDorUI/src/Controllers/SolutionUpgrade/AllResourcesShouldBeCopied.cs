/*
 * Copy policy whose ShouldBeCopied returns true for every resource it is given, without inspecting
 * it.
 */
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public class AllResourcesShouldBeCopied : IResourceShouldBeCopied
    {
        public bool ShouldBeCopied( DisconnectedResourceItem< Resource > resource ) => true;
    }
}
