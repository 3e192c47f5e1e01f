/*
 * Asks for a line of text under a caller-given label and returns it. Prepare fills the label and
 * initial text, OK raises Closed with TextInputAction and the typed text, and Cancel raises a
 * plain Cancel.
 */
using System;
using System.Web.UI.WebControls;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
	public class TextInputPopup : ModalPopupBase
	{
		protected Label InputLabel;
		protected TextBox InputText;
		protected Button Ok;
		protected Button Cancel;

		public override void Prepare(ModalPopupDisplayArgs displayArgs)
		{
			// Other arg types leave the label and text box as they were.
			if (displayArgs is TextInputDisplayArgs arguments)
			{
				InputLabel.Text = arguments.InputLabel;
				InputText.Text = arguments.InitialText;
				// Focusing the box and selecting its text on focus lets the user replace the
				// initial text just by typing.
				InputText.Focus();
				InputText.Attributes[@"onfocus"] = @"this.select()";
			}
		}

		protected void Ok_Click(object sender, EventArgs e)
		{
			InvokeClosed(new TextInputClosedEventArgs { Action = TextInputClosedEventArgs.TextInputAction, Text = InputText.Text });
		}

		protected void Cancel_Click(object sender, EventArgs e)
		{
			InvokeClosed(new ModalPopupClosedEventArgs { Action = ModalPopupClosedEventArgs.CommonActions.Cancel });
		}
	}

	[Serializable]
	public class TextInputClosedEventArgs : ModalPopupClosedEventArgs
	{
		public const string TextInputAction = @"InputSucceeded";
		public string Text { get; set; }
	}

	[Serializable]
	public class TextInputDisplayArgs : ModalPopupDisplayArgs
	{
		public string InputLabel { get; set; }
		public string InitialText { get; set; }
	}
}
