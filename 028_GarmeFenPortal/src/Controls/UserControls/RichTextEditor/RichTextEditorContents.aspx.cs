/*
 * Code-behind for the rich text editor's contents page; it exposes the page's relative path and
 * does nothing on load.
 */
using System;
using System.Web.UI;

namespace GarmeFen.Portal.Controls.UserControls.RichTextEditor
{
	public partial class RichTextEditorContents : Page
	{
		public static readonly string RelativePath = "Controls/UserControls/RichTextEditor/RichTextEditorContents.aspx";

		protected void Page_Load(object sender, EventArgs e) { }
	}
}
