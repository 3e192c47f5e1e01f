using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.RichTextEditor
{
	/// <summary>
	/// Edits the HTML of a rich text object. It shows the content the <see cref="Evaluator"/> gives (or the content it
	/// is handed) in a text area whose editing frame is the <see cref="RichTextEditorContents"/> page; on postback
	/// changed HTML goes back to the evaluator and <see cref="ContentChanged"/> is raised.
	/// </summary>
	public class RichTextEditor : WebControl, IPostBackDataHandler
	{
		private const string ContentKey = "Content";

		public RichTextEditor() : base(HtmlTextWriterTag.Div)
		{
		}

		public IRichTextEvaluator Evaluator { get; set; }

		public IThemeManager ThemeManager { get; set; }

		public event EventHandler ContentChanged;

		/// <summary>The HTML shown in the editor.</summary>
		public string Content
		{
			get { return (string)ViewState[ContentKey] ?? string.Empty; }
			private set { ViewState[ContentKey] = value; }
		}

		/// <summary>
		/// Shows the given HTML, or when none is given the evaluated content of the rich text object.
		/// </summary>
		public void UpdateViewFromContent(string content = null)
		{
			Content = content ?? Evaluator?.Evaluate() ?? string.Empty;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			Page?.RegisterRequiresPostBack(this);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Class, "RichTextEditorContent");
			writer.AddAttribute("data-contents-page", RichTextEditorContents.RelativePath);
			writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
			writer.WriteEncodedText(Content);
			writer.RenderEndTag();
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			string posted = postCollection[postDataKey];
			if (posted == null || posted == Content)
			{
				return false;
			}
			Content = posted;
			Evaluator?.UpdateContent(posted);
			return true;
		}

		public void RaisePostDataChangedEvent()
		{
			ContentChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
