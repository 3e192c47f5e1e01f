using System;

namespace GarmeFen.Portal.Controls
{
    internal class SolutionUpgradePane : AngularBootstrapPane
    {
        /// <summary>
        /// Never assigned in this class, so it stays Guid.Empty unless set elsewhere.
        /// </summary>
        public Guid ModelResourceId { get; }
    }
}
