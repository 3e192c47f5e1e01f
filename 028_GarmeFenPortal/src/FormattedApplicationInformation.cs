using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace GarmeFen.Portal
{
    /// <summary>
    /// The product's name and version as the portal's pages show them (page headers, banner tooltip, the consumer's
    /// client variables, the upgrade page).
    /// </summary>
    public interface IFormattedApplicationInformation
    {
        string ApplicationName { get; }
        string BuildVersionNumber { get; }
    }

    /// <summary>
    /// Read from the product information: the product name; the build version; as text, name, marketing version and
    /// build ("Garme Fen 2024.1 (1.2.3.4)").
    /// </summary>
    [SingleInstance(As = new[] { typeof(IFormattedApplicationInformation) })]
    public class FormattedApplicationInformation : IFormattedApplicationInformation
    {
        private readonly IProductInformation _product;

        public FormattedApplicationInformation(IProductInformation product)
        {
            _product = product;
        }

        public string ApplicationName => _product.ProductName;

        public string BuildVersionNumber => _product.BuildVersion;

        public override string ToString() => $"{_product.ProductName} {_product.MarketingVersion} ({_product.BuildVersion})";
    }
}
