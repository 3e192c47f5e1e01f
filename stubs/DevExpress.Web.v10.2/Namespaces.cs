// Stand-in for the DevExpress ASP.NET controls v10.2 (commercial, not served): the portal's files
// name these namespaces in using lines but call nothing in them; one internal marker type keeps
// each namespace present so those using lines bind.
namespace DevExpress.Web.Internal { internal static class NamespaceMarker { } }
namespace DevExpress.Web.ASPxTreeList.Internal { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Extensions { internal static class NamespaceMarker { } }
