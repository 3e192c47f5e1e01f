using System.Web.UI;

namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// A placeholder whose tabs are resources (shape files, drill-through targets). Its client script asks the web
	/// service named by <see cref="WebServiceTypeName"/> for changes and hands tab clicks to the script type named
	/// by <see cref="ClickHandlerTypeName"/>.
	/// </summary>
	public class ResourcePlaceholder : DesignPlaceholder
	{
		public string WebServiceTypeName { get; set; }

		public string ClickHandlerTypeName { get; set; }

		public override ScriptControlDescriptor ScriptControlDescriptor
		{
			get
			{
				var descriptor = new ExtractableScriptControlDescriptor(typeof(ResourcePlaceholder).FullName, ClientID);
				descriptor.AddProperty("WebServiceTypeName", WebServiceTypeName);
				descriptor.AddProperty("ClickHandlerTypeName", ClickHandlerTypeName);
				return descriptor;
			}
		}
	}
}
