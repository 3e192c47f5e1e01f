using Autofac.AttributeExtensions;

using Pelvazo.Web.Core;

namespace ObmeDor.UI {
    /// <summary>
    /// The <see cref="ModellerUIContent"/> type lists all static content for ModellerUI.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IContentListing) })]
    public partial class ModellerUIContent : StaticContentListing {
    }
}
