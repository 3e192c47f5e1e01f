/*
 * A design placeholder for query building. It renders its parts in a fixed order, adds a marker
 * for an invalid formula, and exposes a client descriptor under its own type name.
 */
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace GarmeFen.Portal.Controls
{
	public class QueryPlaceholder : DesignPlaceholder
	{
		/// <summary>
		/// Was the last formula component placed into this placeholder valid?
		/// </summary>
		public bool InvalidFormula { get; set; }

		public QueryPlaceholder()
		{
		}

		public QueryPlaceholder(string name, string description, string extendedDescription, bool verticallyOrientated, Pelvazo.Web.Core.ContentPath imagePath)
			: base(name, description, extendedDescription, verticallyOrientated)
		{
			ImagePath = imagePath;
		}

		protected override void RenderPlaceholderContents()
		{
			if (Resizable)
			{
				// Compression is switched on when the tabs' text lengths add up to more than 150,
				// for example three 60-character tabs giving 180; once Compressed is true it is
				// never cleared here.
				Compressed = Compressed || Tabs.Sum(t => t.Text.Length) > 150;

				RenderCompressButton();
			}

			RenderTemplates();
			RenderIcon();
			RenderTitle();
			RenderPlaceholderTabs();
			RenderInvalidFormulaIndicator();
			RenderProgressIndicator();
			RenderTailSpacer();
			RenderCursor();
		}

		private void RenderInvalidFormulaIndicator()
		{
			var result = new HtmlGenericControl("span");
			result.Attributes["class"] = "InvalidFormulaIndicator";
			result.InnerText = "*";
			result.Attributes.Add("title", GarmeFen.Resources.Query.QueryText.Error_InvalidFormula);

			if (!InvalidFormula)
			{
				// The marker is always added to the markup, and only its visibility depends on
				// InvalidFormula.
				result.Style.Add("display", "none");
			}

			Controls.Add(result);
		}

		#region IScriptControl Members

		public override ScriptControlDescriptor ScriptControlDescriptor
		{
			get { return new ExtractableScriptControlDescriptor(typeof(QueryPlaceholder).FullName, ClientID); }
		}
		#endregion
	}
}
