/*
 * Builds a read-only popup that shows caller-supplied HTML with a single OK button. Prepare
 * assembles the controls from the display args, and clicking OK raises Closed with empty args.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
	public class ContentDisplayPopup : ModalPopupBase
	{
		public override void Prepare(ModalPopupDisplayArgs displayArgs)
		{
			// The direct cast throws InvalidCastException when the args are not
			// ContentDisplayDisplayArgs.
			string content = ((ContentDisplayDisplayArgs)displayArgs).Content;
			var messageDisplay = new HtmlGenericControl(@"div");
			messageDisplay.Attributes[@"class"] = @"contentDisplayPopup message ui-text";

			// InnerHtml renders the content as markup, not as escaped text.
			var contentArea = new HtmlGenericControl(@"div") { InnerHtml = content };
			contentArea.Attributes[@"class"] = @"selectable contentArea ui-text";
			messageDisplay.Controls.Add(contentArea);

			var ok = new Button();
			ok.Text = ControlText.Label_Ok;
			ok.CssClass = @"button standardbutton";
			ok.Click += Ok_Click;
			messageDisplay.Controls.Add(ok);

			Controls.Add(messageDisplay);
		}

		private void Ok_Click(object sender, EventArgs e)
		{
			InvokeClosed(ModalPopupClosedEventArgs.Empty);
		}
	}

	[Serializable]
	public class ContentDisplayDisplayArgs : ModalPopupDisplayArgs
	{
		public string Content { get; set; }
	}
}
