using System.Web;

namespace GarmeFen.Portal
{
  using Autofac.AttributeExtensions;
  using Pelvazo.Web.Core;

  [SingleInstance(As = new[] {typeof (IContentListing)})]
  public partial class PortalContent : StaticContentListing
  {
  }
}
