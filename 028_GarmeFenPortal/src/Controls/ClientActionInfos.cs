using System.IO;
using System.Reflection;
using System.Web.UI;
using Autofac.AttributeExtensions;
using Pelvazo.Exceptions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls
{
    // The arguments of the query designer's client actions (ClientAction names, ActionCollection values), written
    // from the placeholder helpers and controllers that fill them. No client script is in the tree, so the property
    // names are the ones the server code sets; each is sent as JSON.

    /// <summary>A rendered control: its HTML and the start-up scripts of the script controls in it.</summary>
    public class ControlRenderData
    {
        public string Html { get; set; }

        public List<string> Scripts { get; } = new List<string>();
    }

    public static class ControlContentExtraction
    {
        private static readonly MethodInfo GetScriptMethod =
            typeof(ScriptDescriptor).GetMethod("GetScript", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>
        /// Renders the control on its own (inside a naming container with the given client id, so its client ids are
        /// those it gets under that parent) and gathers the scripts of every script control in its tree.
        /// </summary>
        public static ControlRenderData ExtractControlContent(this Control control, string parentClientId = null)
        {
            if (!string.IsNullOrEmpty(parentClientId) && control.Parent == null)
                new NamingParent { ID = parentClientId }.Controls.Add(control);

            var data = new ControlRenderData();
            using (var writer = new StringWriter())
            {
                using (var html = new HtmlTextWriter(writer))
                    control.RenderControl(html);
                data.Html = writer.ToString();
            }
            foreach (var scriptControl in Flatten(control).OfType<IScriptControl>())
                data.Scripts.AddRange(scriptControl.GetScriptDescriptors().Select(d => (string)GetScriptMethod.Invoke(d, null)));
            return data;
        }

        /// <summary>The control's HTML alone (PivotTableViewModel, ScriptedHtmlGenericControlFragment).</summary>
        public static string RenderToString(this Control control) => control.ExtractControlContent().Html;

        private static IEnumerable<Control> Flatten(Control control) =>
            new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Flatten));

        private class NamingParent : Control, INamingContainer
        {
        }
    }

    public class DisplayErrorInfo
    {
        public DisplayErrorInfo(string message, string targetId = null)
        {
            Message = message;
            TargetId = targetId;
        }

        public string Message { get; }

        /// <summary>The tab or template field the error is shown at; null for the placeholder or the page.</summary>
        public string TargetId { get; }

        public Guid? PlaceholderId { get; set; }

        public string BasePlaceholderClientId { get; set; }
    }

    /// <summary>The error a query designer shows for a query part the diagnosis found faulty.</summary>
    [SingleInstance]
    public class DisplayErrorInfoFactory
    {
        public DisplayErrorInfo ErrorInfo(LocalizedException exception, string fieldId = null) =>
            new DisplayErrorInfo(exception.AdvancedErrorMessage, fieldId);
    }

    public class ShowUserInputInfo
    {
        public string PlaceholderClientId { get; set; }

        public Guid PlaceholderId { get; set; }

        public Guid TabId { get; set; }

        public string InputName { get; set; }

        public string InputValue { get; set; }
    }

    public class SetPlaceholderStateInfo
    {
        public const string EnabledState = "Enabled";
        public const string FormulaErrorState = "FormulaError";

        public string PlaceholderClientId { get; set; }

        public Guid PlaceholderId { get; set; }

        public string StateName { get; set; }

        public bool StateEnabled { get; set; }

        public string ErrorMessage { get; set; }
    }

    /// <summary>The connection drop-down: (caption, value) items, the selected value and whether it shows.</summary>
    public class PopulateDropDownInfo
    {
        public List<KeyValuePair<string, string>> Items { get; } = new List<KeyValuePair<string, string>>();

        public string SelectedValue { get; set; }

        public bool DisplayDropDown { get; set; }

        public bool MultipleConnections { get; set; }
    }

    /// <summary>The measure groups a query uses (the measure-group filter of the pickers).</summary>
    public class ActiveMeasureGroupsInfo
    {
        public IList<string> MeasureGroupNames { get; private set; }

        public static ActiveMeasureGroupsInfo Build(IEnumerable<string> measureGroupNames) =>
            new ActiveMeasureGroupsInfo { MeasureGroupNames = measureGroupNames.Distinct().ToList() };

        public static ActiveMeasureGroupsInfo Build(ICubeConnectionInfo connection, IMdxQuery query) =>
            Build(query == null ? Enumerable.Empty<string>() : query.GetMeasureGroupNames(connection));
    }

    /// <summary>A resource template field as the template instance editor sends it back.</summary>
    public class ResourceTemplateFieldInfo
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public ResourceTemplateFieldUserInputControlType ControlType { get; set; }

        public double? Minimum { get; set; }

        public double? Maximum { get; set; }
    }

    /// <summary>
    /// Query parts copied to the session's clipboard: copies taken when copied, so later changes to the source
    /// query don't reach them; each paste gets its own copies with new ids, fitted to the target query.
    /// </summary>
    [Serializable]
    public class QueryClipboardOperation
    {
        private readonly List<IQueryPart> _queryParts;

        private QueryClipboardOperation(List<IQueryPart> queryParts)
        {
            _queryParts = queryParts;
        }

        public static QueryClipboardOperation Copy(IMdxQuery sourceQuery, IReadOnlyCollection<IQueryPart> queryParts) =>
            new QueryClipboardOperation(queryParts.CloneForExternalUse(sourceQuery).ToList());

        public int Count => _queryParts.Count;

        /// <summary>The caption of the first copied part (the menu shows it when one part is copied).</summary>
        public string Caption => _queryParts.FirstOrDefault()?.Caption;

        public IReadOnlyList<IQueryPart> GetQueryPartsToPaste(IMdxQuery targetQuery) =>
            _queryParts.CloneAndUpdateGuids().CloneForExternalUse(targetQuery);
    }
}
