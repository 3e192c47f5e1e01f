/*
 * Script-callable ASMX endpoints for a client property grid. Each one forwards the object name and
 * property arguments to a static method on PropertyGridControl. The description result is
 * serialized to JSON through JavaScriptHelper before it is returned. SetPropertyValue passes the
 * control's string back unchanged.
 */
using System.ComponentModel;
using GarmeFen.Portal.Controls;
using System.Web.Script.Services;
using System.Web.Services;
using Pelvazo.Helpers;

[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[ToolboxItem(false)]
[ScriptService]
public class PropertyGridService : WebService
{
    // ReSharper disable once InconsistentNaming
    internal const string Path = "~/Controls/PropertyGrid/PropertyGridService.asmx";

    [WebMethod]
    public string GetPropertyDescription(string selectedObjectName, string name)
    {
        var result = PropertyGridControl.GetPropertyDescription(selectedObjectName, name);
        return JavaScriptHelper.GetJsonString(result);
    }

    [WebMethod]
    public string SetPropertyValue(string selectedObjectName, string propertyName, string propertyValue)
    {
        return PropertyGridControl.SetPropertyValue(selectedObjectName, propertyName, propertyValue);
    }
}
