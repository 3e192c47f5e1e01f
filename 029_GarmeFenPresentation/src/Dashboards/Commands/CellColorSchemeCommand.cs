using System;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Themes;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Dashboards.Commands
{
    /// <summary>
    /// Base command to change the color scheme of a Dashboard Cell.
    /// </summary>
    /// <seealso cref="T:Pelvazo.Web.Core.Commands.ICommandBase" />
    public abstract class CellColorSchemeCommand : ICommand
    {
        /// <summary>
        /// Gets or sets the theme id, if it is a new reference, the GUID will be empty.
        /// </summary>
        /// <value>The new theme's id.</value>
        public Guid ThemeId { get; set; }

        /// <summary>
        /// Gets the new reference based on the given color.
        /// </summary>
        /// <returns>The new resource reference.</returns>
        protected ResourceReference<Theme> GetNewReference()
        {
            // An empty ThemeId means a new inline theme. Any other id builds a reference by id
            // alone, with no loaded theme object.
            return ThemeId == Guid.Empty
                ? new ResourceReference<Theme>(new Theme())
                : new ResourceReference<Theme>(ThemeId, null);
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Reverts this instance.
        /// </summary>
        public abstract void Revert();
    }
}
