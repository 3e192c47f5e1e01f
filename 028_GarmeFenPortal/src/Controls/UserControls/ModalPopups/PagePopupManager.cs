/*
 * Hosts the page-wide save-as, title-editing, e-mail and message-box popups and connects them to
 * EventManager.Current. OnInit creates each ModalPopupContainer, adds it to the control tree and
 * subscribes to the matching request event, so the handlers below only call Show on containers
 * that already exist. Closed handlers turn a popup's result back into EventManager events such as
 * resource-saved-as and title changes. Save failures are reported through the shared message box.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources;
using GarmeFen.Resources.RichTextObjects;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public class PagePopupManager : Control
    {
        private ModalPopupContainer _saveAsPopup;
        private ModalPopupContainer _editTitlePopup;
        private ModalPopupContainer _emailPopup;
        private ModalPopupContainer _messageBoxPopup;
        private IThemeManagerFactory _themeManagerFactory;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The factory handed to this callback is kept for EditTitle, which uses it to build a
            // theme manager for the resource being edited.
            FakeInjection.Construct.With<IThemeManagerFactory>(themeManagerFactory =>
            {
                _themeManagerFactory = themeManagerFactory;
            });

            // Save as popup
            _saveAsPopup = new ModalPopupContainer
            {
                ControlPath = @"~/Controls/UserControls/ModalPopups/SaveAsPopup.ascx",
                ID = @"saveAsPopup"
            };
            _saveAsPopup.Closed += SaveAsPopupClosed;
            Controls.Add(_saveAsPopup);
            var eventManager = EventManager.Current;
            // Requests to save a resource under a new name open the save-as popup, and its result
            // comes back through SaveAsPopupClosed.
            eventManager.SaveResourceAs += SaveResourceAs;

            // Edit Title popup
            _editTitlePopup = new ModalPopupContainer
            {
                ControlPath = @"~/Controls/UserControls/ModalPopups/RichTextEditorPopup.ascx",
                ID = @"EditTitlePopup"
            };
            _editTitlePopup.Closed += EditTitlePopup_Closed;
            Controls.Add(_editTitlePopup);
            eventManager.EditTitle += EditTitle;

            _emailPopup = new ModalPopupContainer
            {
                ControlPath = @"~/Controls/UserControls/ModalPopups/EmailPopup.ascx",
                ID = @"emailPopup"
            };
            // The e-mail popup gets no Closed handler, so nothing here reacts when it closes.
            Controls.Add(_emailPopup);

            eventManager.EmailResource += EmailResource;
            // Unlike the others, the message box is built from a control type rather than a
            // control path, and ShowCannotSavePopup is its only user here.
            _messageBoxPopup = new ModalPopupContainer { ControlType = typeof(SimpleMessageBox), ID = @"messageBox" };
            Controls.Add(_messageBoxPopup);
        }

        private void SaveResourceAs(object sender, SaveResourceAsEventArgs e)
        {
            _saveAsPopup.Show(new SaveAsDisplayArgs
            {
                Title = UserControlText.Label_SaveAs,
                TitleImagePath = PortalContent.Pages_Images_SaveAs_svg,
                TargetResource = e.Resource
            });
        }

        private void SaveAsPopupClosed(object sender, ModalPopupClosedEventArgs e)
        {
            // Only SaveResourceEventArgs carry a result to publish; any other kind of close is
            // ignored.
            if (e is SaveResourceEventArgs saveEventArgs)
            {
                // Name-validation and invalid-state failures raised while publishing are shown in
                // the message box; any other exception propagates.
                try
                {
                    EventManager.Current.InvokeResourceSavedAs(this, new ResourceSavedAsEventArgs(){ Description = saveEventArgs.Description,
                        DestinationFolderId = saveEventArgs.DestinationFolderId,
                        Name = saveEventArgs.Name,
                        ResourceId = saveEventArgs.ResourceId
                    });
                }
                catch (ResourceNameValidationException ex)
                {
                    ShowCannotSavePopup(ex.Message);
                }
                catch (InvalidResourceStateException ex)
                {
                    ShowCannotSavePopup(ex.Message);
                }
            }
        }

        private void ShowCannotSavePopup(string message)
        {
            _messageBoxPopup.Show(new SimpleMessageBoxDisplayArgs
            {
                Title = UserControlText.Message_CannotSaveTitle,
                Message = message,
                PredefinedOptions = SimpleMessageBoxOptions.Ok
            });
        }

        private void EditTitle(object sender, EditTitleEventArgs e)
        {
            // Resources that do not implement IHasTitle are ignored, and no popup opens.
            if (!(e.Resource is IHasTitle titleResource))
            {
                return;
            }

            // A missing title starts the editor from an empty RichTextObject. Otherwise the editor
            // gets the result of Clone() on the writable title, not the stored object itself.
            var title = titleResource.Title == null ? new RichTextObject() : ((RichTextObject)titleResource.Title.ResourceForWrite.Clone());

            _editTitlePopup.Show(new RichTextPopupDisplayArgs
            {
                RichTextObject = title,
                TitleContext = e.Resource,
                Title = ControlText.Label_Title,
                ThemeManager = _themeManagerFactory.Create(e.Resource)
            });
        }

        private static void EditTitlePopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            if (!(e is RichTextPopupClosedEventArgs richTextEvent))
            {
                return;
            }

            // "TextSelected" publishes the edited text for TitleContextId, and "TextRemoved"
            // publishes a removal; any other action raises nothing.
            if (e.Action == @"TextSelected")
            {
                EventManager.Current.InvokeTitleChanged(sender, new TitleChangedEventArgs(richTextEvent.TitleContextId, richTextEvent.RichTextObject));
            }
            else if (e.Action == @"TextRemoved")
            {
                EventManager.Current.InvokeTitleRemoved(sender, new TitleRemovedEventArgs(richTextEvent.TitleContextId));
            }
        }

        private void EmailResource(object sender, EmailResourceEventArgs e)
        {
            // Resources whose readable form is not IPrintable are skipped silently, with no popup
            // or message.
            if (e.ResourceReference.ResourceForRead is IPrintable)
            {
                _emailPopup.Show(new EmailPopupDisplayArgs(e.ResourceReference)
                {
                    Title = UserControlText.Title_EmailResource
                });
            }
        }
    }
}
