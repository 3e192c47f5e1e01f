/*
 * Bundles formatting option items with stylesheet and register-script strings.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    using System;
    using System.Collections.Generic;
    using Pelvazo.UI.OptionItems;

    /// <summary>
    /// Serializing succeeds only if the FormattingOptions collection's runtime type is serializable
    /// too.
    /// </summary>
    [Serializable]
    public class SelectionFormatting
    {
        public IEnumerable<PelvazoOptionItemBase> FormattingOptions { get; set; }

        public String ResourceStylesheetRegisterScript { get; set; }

        public String Stylesheet { get; set; }
    }
}
