/*
 * Shows a message above a row of buttons and closes with the key of the button that was clicked.
 * Prepare copies the message and any custom options, then adds Yes, No, Ok and Cancel buttons
 * according to the PredefinedOptions flags. CreateChildControls builds the message div and a
 * one-row button table from those fields. A click raises a command that is turned into
 * SimpleMessageBoxClosedEventArgs, and PredefinedAction is set when the key names a
 * SimpleMessageBoxOptions value. The fields are plain instance fields, so Prepare must run on the
 * same instance before CreateChildControls.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public class SimpleMessageBox : ModalPopupBase, ICanHasStatePocket, IProvidesStatePocketKeys
    {
        #region Constants

        private static readonly string DefaultWidth = "400px";

        #endregion

        #region Constructors

        public SimpleMessageBox()
        { }

        #endregion

        #region Overriders

        public override void Prepare(ModalPopupDisplayArgs displayArgs)
        {
            if (displayArgs == null)
            {
                throw new ArgumentNullException("displayArgs");
            }

            var simpleMessageDisplayArgs = ((SimpleMessageBoxDisplayArgs) displayArgs);
            _message = simpleMessageDisplayArgs.Message;
            // Copying the dictionary lets predefined buttons be added without changing the
            // caller's Options. A predefined key such as "Yes" replaces a custom entry with the
            // same key. Example: Options null with PredefinedOptions Yes|No gives the keys "Yes"
            // and "No".
            _options = simpleMessageDisplayArgs.Options == null ? new Dictionary<string, CommandAction>() : new Dictionary<string, CommandAction>(simpleMessageDisplayArgs.Options);

            if (simpleMessageDisplayArgs.PredefinedOptions.HasFlag(SimpleMessageBoxOptions.Yes))
            {
                _options["Yes"] = new CommandAction(ModalPopupText.MessageBoxButton_Yes);
            }
            if (simpleMessageDisplayArgs.PredefinedOptions.HasFlag(SimpleMessageBoxOptions.No))
            {
                _options["No"] = new CommandAction(ModalPopupText.MessageBoxButton_No);
            }
            if (simpleMessageDisplayArgs.PredefinedOptions.HasFlag(SimpleMessageBoxOptions.Ok))
            {
                _options["Ok"] = new CommandAction(ModalPopupText.MessageBoxButton_Ok);
            }
            if (simpleMessageDisplayArgs.PredefinedOptions.HasFlag(SimpleMessageBoxOptions.Cancel))
            {
                _options["Cancel"] = new CommandAction(ModalPopupText.MessageBoxButton_Cancel);
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            _messageDiv = new HtmlGenericControl("div");
            _messageDiv.ID = "Message";
            _messageDiv.Attributes["class"] = "message ui-text";
            _messageDiv.InnerHtml = _message;
            _messageDiv.Style["width"] = DefaultWidth;

            var table = new TableRow();
            foreach (var virtualButton in _options)
            {
                var button = new Button();
                // The ID prefix plus the option key gives each button a distinct ID, since the
                // keys are unique.
                button.ID = "b" + virtualButton.Key;
                button.Text = virtualButton.Value.Text;
                // Texts shorter than 10 characters get the standardbutton class: "Yes" gives
                // "button standardbutton", while a 12-character text gives only "button".
                button.CssClass = "button" + (virtualButton.Value.Text.Length < 10 ? " standardbutton" : string.Empty);
                button.CommandName = "Action";
                // The key travels as the command argument and becomes the Action in the closed
                // event.
                button.CommandArgument = virtualButton.Key;
                button.Command += OptionButton_Command;
                if (!string.IsNullOrEmpty(virtualButton.Value.ClientScript))
                {
                    // Optional client script runs on click before the postback.
                    button.Attributes["onclick"] = virtualButton.Value.ClientScript;
                }
                var cell = new TableCell();
                cell.Controls.Add(button);
                table.Cells.Add(cell);
            }

            _optionsTable = new Table();
            _optionsTable.Style["margin"] = "auto";
            _optionsTable.CellPadding = 10;
            _optionsTable.Rows.Add(table);

            Controls.Add(_messageDiv);
            Controls.Add(_optionsTable);
        }

        #endregion

        #region Events

        private void OptionButton_Command(object sender, CommandEventArgs e)
        {
            var closedEventArgs = new SimpleMessageBoxClosedEventArgs { Action = (string)e.CommandArgument };
            SimpleMessageBoxOptions enumVal;
            // A key such as "Cancel" also sets PredefinedAction; a custom key that is not an enum
            // name leaves PredefinedAction at its default.
            if (Enum.TryParse(closedEventArgs.Action, out enumVal))
            {
                closedEventArgs.PredefinedAction = enumVal;
            }

            InvokeClosed(closedEventArgs);
        }

        #endregion

        #region Instance Fields

        private HtmlGenericControl _messageDiv;
        private Table _optionsTable;
        private string _message;
        private Dictionary<string, CommandAction> _options;

        #endregion
    }

    [Serializable]
    public class SimpleMessageBoxDisplayArgs : ModalPopupDisplayArgs
    {
        #region Instance Properties

        public string Message { get; set; }
        public SimpleMessageBoxOptions PredefinedOptions { get; set; }
        /// <summary>
        /// Custom buttons keyed by the value that comes back as Action; may be null.
        /// </summary>
        public IDictionary<string, CommandAction> Options { get; set; }

        #endregion
    }

    [Serializable]
    public class CommandAction
    {
        /// <summary>
        /// ClientScript may be null; a button then gets no onclick attribute.
        /// </summary>
        public CommandAction(string text, string clientScript)
        {
            Text = text;
            ClientScript = clientScript;
        }

        public CommandAction(string text)
            : this(text, null)
        { }

        #region Instance Properties

        public string Text { get; set; }
        public string ClientScript { get; set; }

        #endregion
    }

    [Serializable]
    public class SimpleMessageBoxClosedEventArgs : ModalPopupClosedEventArgs
    { 
        #region Instance Properties

        /// <summary>
        /// Set only when the clicked key parses as a SimpleMessageBoxOptions name.
        /// </summary>
        public SimpleMessageBoxOptions PredefinedAction { get; set; }

        #endregion
    }
}
