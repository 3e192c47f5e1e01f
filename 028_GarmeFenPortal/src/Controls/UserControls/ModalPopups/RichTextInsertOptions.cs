/*
 * Offers a drop-down of rich-text insertion tokens and returns the chosen one. OnInit wires the
 * buttons and adds one item per RichTextInsertToken value, and Prepare does nothing. OK and Cancel
 * both raise Closed with RichTextInsertClosedEventArgs.
 */
using System;
using static System.Array;
using System.Web.UI.WebControls;
using GarmeFen.Core.Localization;
using GarmeFen.Resources.RichTextObjects;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
	public class RichTextInsertOptions : ModalPopupBase
	{
		protected Label Label1;
		protected DropDownList InsertionOptions;
		protected Button Ok;
		protected Button Cancel;

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			Ok.Click += Ok_Click;
			Cancel.Click += Cancel_Click;
			foreach (RichTextInsertToken value in Enum.GetValues(typeof(RichTextInsertToken)))
			{
				// The item text is the localized label and the value is the enum name, which
				// Ok_Click parses back into the token.
				InsertionOptions.Items.Add(new ListItem(value.GetLocalized(Empty<object>()), Enum.GetName(typeof(RichTextInsertToken), value)));
			}
		}

		public override void Prepare(ModalPopupDisplayArgs displayArgs)
		{
		}

		private void Ok_Click(object sender, EventArgs e)
		{
			var tokenType = (RichTextInsertToken)Enum.Parse(typeof(RichTextInsertToken), InsertionOptions.SelectedValue);
			InvokeClosed(new RichTextInsertClosedEventArgs { Action = RichTextInsertClosedEventArgs.TokenSelected, Token = tokenType });
		}

		private void Cancel_Click(object sender, EventArgs e)
		{
			// Cancel leaves Token at default(RichTextInsertToken).
			InvokeClosed(new RichTextInsertClosedEventArgs { Action = ModalPopupClosedEventArgs.CommonActions.Cancel });
		}
	}

	public class RichTextInsertClosedEventArgs : ModalPopupClosedEventArgs
	{
		public const string TokenSelected = @"TokenSelected";

		public RichTextInsertToken Token { get; set; }
	}
}
