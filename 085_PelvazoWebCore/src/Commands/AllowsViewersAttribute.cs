using System;

namespace Pelvazo.Web.Core.Commands
{
    ///<summary>
    /// Allows viewers to execute command even if there is no editing permissions
    ///</summary>
    public class AllowsViewersAttribute : Attribute
    {
    }
}
