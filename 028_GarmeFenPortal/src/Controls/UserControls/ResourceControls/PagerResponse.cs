namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    using System;
    using ClientControls.Ribbon;

    /// <summary>
    /// Holds a pager together with a message for the caller.
    /// </summary>
    public class PagerResponse
    {
        /// <summary>
        /// Gets or sets the pager.
        /// </summary>
        /// <value>The pager.</value>
        public Pager Pager { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public String Message { get; set; }
    }
}
