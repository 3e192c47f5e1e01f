/*
 * Serves the product name and build version, read from the injected IProductInformation, as a
 * small XML document on the WebServices/ProductInfo route; AdDiagnosticDetails separately holds a
 * user name and group name.
 */
using System.Web;
using System.Web.Mvc;
using GarmeFen.Core;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    public class ProductInfoController : Controller
    {      
        IProductInformation _productInformation; 

        public ProductInfoController(IProductInformation productInformation) {
            _productInformation = productInformation; 
        }

        /// <summary>
        /// AllowAnonymous lets callers without a signed-in session read this route.
        /// </summary>
        [PelvazoRoute("WebServices/ProductInfo", AllowAnonymous = true)]
        public ActionResult ProductInfo() {
            return Content($"<ProductInfo><Name>{_productInformation.ProductName}</Name><Version>{_productInformation.BuildVersionNumber}</Version></ProductInfo>", "text/xml");
        }

    }

    public class AdDiagnosticDetails
    {
        public string UserName
        {
            get;
            set;
        }

        public string GroupName
        {
            get;
            set;
        }

    }
}
