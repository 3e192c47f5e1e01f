/*
 * Settings control and modal popup for viewing and downloading the product license. On first
 * render it fills the default/custom license radio buttons and the client GUID box, then shows the
 * stored license's restrictions in a grid. RequestLicense_Click picks a GUID and sends it through
 * ILicenseUpdater. A successful update raises the license-changed event and opens a confirmation
 * popup, and answering Yes to it redirects to the Design route. When the control is hosted as a
 * popup, Prepare shows the no-license fieldset with failure details, and CloseButton raises
 * Closed. Every message goes into divResults as HTML, colored from the theme.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Serilog;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.Themes;
using Pelvazo.Text;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Licensing;

namespace GarmeFen.Portal.Controls.Settings
{
    public class LicenseManagement : SettingsControl, IModalPopupControl
    {
        /// <summary>
        /// The ten dependencies arrive through the FakeInjection callback, which stores each one in
        /// its field. Every other member reads these fields, so they have to be set before the
        /// lifecycle methods run.
        /// </summary>
        public LicenseManagement()
        {
            FakeInjection.Construct.With<ILicenseStore, IUrlResolver, IAccessPoint, ApiServiceBaseUrl, ILicenseValidator, ClientGuid, IIsInCloudSetting, IClientLicenseInfoBuilder, ILicenseFailureDetailsRenderer, ILicenseUpdater>(
                (licenseStore, urlResolver, accessPoint, apiServiceBaseUrl, licenseValidator, clientGuid, isInCloud, clientLicenseInfoBuilder, licenseFailureDetailsRenderer, licenseUpdater) =>
                {
                    _licenseStore = licenseStore;
                    _urlResolver = urlResolver;
                    _accessPoint = accessPoint;
                    _apiServiceBaseUrl = apiServiceBaseUrl;
                    _licenseValidator = licenseValidator;
                    _clientGuid = clientGuid;
                    _isInCloud = isInCloud;
                    _clientLicenseInfoBuilder = clientLicenseInfoBuilder;
                    _licenseFailureDetailsRenderer = licenseFailureDetailsRenderer;
                    _licenseUpdater = licenseUpdater;
                });
        }

        protected bool IsInCloud => _isInCloud.Value;

        /// <summary>
        /// The refresh popup is created and added here so it exists by the time
        /// ShowRequiresRefreshPopup or its Closed handler runs on a postback.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            _requiresRefreshPopup = new ModalPopupContainer
            {
                ControlType = typeof(SimpleMessageBox), ID = "RefreshConfirm"
            };
            _requiresRefreshPopup.Closed += RequiresRefreshPopup_Closed;
            Controls.Add(_requiresRefreshPopup);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            ReadOnly = true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // This line only appears when the ShowApiServicesUrl switch is on, and it writes the
            // raw API base URL into InnerHtml.
            if (PortalSwitch.ShowApiServicesUrl.Enabled)
            {
                divLicenseServiceUrl.InnerHtml = "LicenseServiceUrl: \"" + _apiServiceBaseUrl.Value + "\"";
                divLicenseServiceUrl.Visible = true;
            }

            // The radio buttons and GUID box are seeded only on first load, so a postback keeps
            // whatever the user picked.
            if (FirstTimeLoaded)
            {
                DefaultLicense.Visible = IsDefaultLicenseAvailable;
                DefaultLicense.Checked = UsingDefaultLicense;
                CustomLicense.Checked = !UsingDefaultLicense;
                // The box stays blank when the default license is in use or the stored GUID is
                // Guid.Empty, which keeps the default key or a zero GUID out of view.
                txtClientGuid.Text = UsingDefaultLicense || _clientGuid.Value == Guid.Empty
                    ? string.Empty
                    : _clientGuid.Value.ToString();

                var license = _licenseStore.GetLicense();
                DisplayLicenseDetails(license, _licenseValidator.IsLicensed(license, _accessPoint));
            }

            // This runs on every request, so the GUID box can be edited only while Custom is
            // selected.
            txtClientGuid.Enabled = CustomLicense.Checked;
        }

        /// <summary>
        /// Restriction data is built only when a license exists. With a null license the grid gets
        /// a null source, and the failure text uses a null reason and error. DataBind then binds
        /// the grid. Any exception is logged and its message is shown in red instead of being
        /// thrown.
        /// </summary>
        private void DisplayLicenseDetails(ILicenseWrapper license, bool isLicensed)
        {
            try
            {
                var clientLicenseInfo = license != null ? _clientLicenseInfoBuilder.Build(_accessPoint, license) : null;

                LicenseDetailsGridView.DataSource = clientLicenseInfo?.Restrictions;
                if (!isLicensed)
                {
                    var sb = new StringBuilder();
                    sb.AppendFormat(SettingsText.Message_InvalidLicense,
                        clientLicenseInfo?.FailureReason);
                    sb.Append(FormatErrorMessage(clientLicenseInfo?.Error));
                    DisplayMessage(sb.ToString(), MessageGoodness.Bad);
                }

                DataBind();
            }
            catch (Exception exception)
            {
                Log.Warning(exception, @"An error occurred in {TypeName}", GetType().Name);
                DisplayMessage(exception.Message, MessageGoodness.Bad);
            }
        }

        /// <summary>
        /// The GUID is chosen in a fixed order. In the cloud the stored client GUID is always used.
        /// Otherwise the Default radio sends the product's default key. Otherwise the text box must
        /// parse and must not be empty. For example, "abc" fails to parse and shows the invalid-key
        /// message. An all-zero GUID parses but shows the specify-key message, and nothing is
        /// downloaded in either case.
        /// </summary>
        protected void RequestLicense_Click(object sender, EventArgs e)
        {
            if (_isInCloud.Value)
            {
                DownloadLicense(_clientGuid);
                return;
            }

            if (DefaultLicense.Checked)
            {
                DownloadLicense(ProductInformation.Current.DefaultLicenseKey);
                return;
            }

            var clientGuid = new Guid();
            var clientGuidIsGood = Guid.TryParse(txtClientGuid.Text, out clientGuid);
            if (!clientGuidIsGood)
            {
                DisplayMessage(SettingsText.Message_InvalidProductKey,
                    MessageGoodness.Bad);
                return;
            }

            if (clientGuid.Equals(Guid.Empty))
            {
                DisplayMessage(SettingsText.Message_SpecifyProductKey,
                    MessageGoodness.Bad);
                return;
            }

            DownloadLicense(clientGuid);
        }


        /// <summary>
        /// A NullRetryableOperationRunner is passed to the updater. If no new license comes back,
        /// only the could-not-download message is shown. An exception becomes a formatted
        /// unknown-error message with the exception text.
        /// </summary>
        private void DownloadLicense(Guid clientGuid)
        {
            try
            {
                var result = _licenseUpdater.UpdateLicense(new NullRetryableOperationRunner(), clientGuid);
                if (result.NewLicense == null)
                {
                    DisplayMessage(SettingsText.Message_LicenseCouldNotBeDownloaded, MessageGoodness.Bad);
                    return;
                }

                DisplayLicenseDetails(result, clientGuid);
            }
            catch (Exception exception)
            {
                Log.Warning(exception, @"An error occurred in {TypeName}", GetType().Name);
                DisplayMessage(SettingsText.Message_UnknownErrorDownloadingLicense.FormatWith(exception.Message),
                    MessageGoodness.Bad);
            }
        }

        /// <summary>
        /// UsingDefaultLicense reads the stored _clientGuid, not the clientGuid argument. On
        /// success the order is: update the box, raise LicenseChanged, show the success message and
        /// details, hide the no-license fieldset, then ask about refreshing. A failed check only
        /// shows the details with their failure text. RequestUpdate runs in both cases.
        /// </summary>
        private void DisplayLicenseDetails(LicenseUpdateResult result, Guid clientGuid)
        {
            var license = result.NewLicense;
            if (result.IsLicensed)
            {
                txtClientGuid.Text = UsingDefaultLicense || clientGuid == Guid.Empty
                    ? string.Empty
                    : clientGuid.ToString();
                EventManager.Current.InvokeLicenseChanged(this, EventArgs.Empty);

                DisplayMessage(SettingsText.Message_LicenseDownloaded, MessageGoodness.Good);
                DisplayLicenseDetails(license, true);

                NoLicenseFieldSet.Style["display"] = "none";
                ShowRequiresRefreshPopup();
            }
            else
            {
                DisplayLicenseDetails(license, false);
            }

            this.RequestUpdate();
        }

        /// <summary>
        /// True only when a default key exists and the stored client GUID equals it.
        /// </summary>
        private bool UsingDefaultLicense
        {
            get { return IsDefaultLicenseAvailable && _clientGuid.Value == ProductInformation.Current.DefaultLicenseKey; }
        }

        private static bool IsDefaultLicenseAvailable
        {
            get { return ProductInformation.Current.DefaultLicenseKey != Guid.Empty; }
        }

        /// <summary>
        /// The page redirects only when the popup closed with the Yes action. Any other close, or
        /// event args of another type, does nothing. The redirect uses the Design route with no
        /// route values and ends the response.
        /// </summary>
        protected void RequiresRefreshPopup_Closed(object sender, ModalPopupClosedEventArgs e)
        {
            var simpleEvent = e as SimpleMessageBoxClosedEventArgs;
            if (simpleEvent != null && simpleEvent.PredefinedAction == SimpleMessageBoxOptions.Yes)
            {
                Response.Redirect(_urlResolver.RouteUrl("Design",
                    new Dictionary<string, object> { }), true);
            }
        }

        #region IModalPopupControl Members

        public event EventHandler<ModalPopupClosedEventArgs> Closed;

        /// <summary>
        /// This is the entry point when the control is shown as a popup. It reveals the no-license
        /// fieldset and Close button, then shows failure details only when the stored license fails
        /// validation. A null license gives just the bare failure-reason label.
        /// </summary>
        public void Prepare(ModalPopupDisplayArgs displayArgs)
        {
            NoLicenseFieldSet.Style["display"] = "block";
            CloseButton.Visible = true;

            var license = _licenseStore.GetLicense();
            if (_licenseValidator.IsLicensed(license, _accessPoint))
            {
                LicenseFailures.Visible = false;
            }
            else
            {
                var errorMessage =
                    license != null ?
                        _licenseFailureDetailsRenderer.BuildDetailedFailureMessage(license, _accessPoint) :
                        null;
                LicenseFailures.Text = FormatErrorMessage(errorMessage);
                LicenseFailures.Visible = true;
            }

            // This appends to the style string rather than replacing it, and it limits the popup
            // content to a 300px scrolling area.
            PopupDisplayLimiter.Style.Value += "height:300px; overflow:auto;";
            LicenseDetailsGridView.Width = Unit.Pixel(625);
        }

        /// <summary>
        /// Builds an HTML fragment. For a null message the result is "&lt;br /&gt;" followed by the
        /// failure-reason label. Every Environment.NewLine gets a "&lt;br /&gt;" in front of it, so
        /// a two-line message renders as two lines in HTML.
        /// </summary>
        private static string FormatErrorMessage([CanBeNull] string errorMessage)
        {
            var message = "<br />" + SettingsText.Message_LicenseFailureReason;
            if (errorMessage != null)
            {
                message += errorMessage;
            }

            message = message.Replace(Environment.NewLine, "<br />" + Environment.NewLine);
            return message;
        }

        private ModalPopupContainer _requiresRefreshPopup;
        private IUrlResolver _urlResolver;
        private IAccessPoint _accessPoint;
        private ApiServiceBaseUrl _apiServiceBaseUrl;
        private ILicenseValidator _licenseValidator;
        private ClientGuid _clientGuid;
        private IIsInCloudSetting _isInCloud;
        private IClientLicenseInfoBuilder _clientLicenseInfoBuilder;
        private ILicenseFailureDetailsRenderer _licenseFailureDetailsRenderer;
        private ILicenseUpdater _licenseUpdater;

        public void EnsureChildControls()
        {
            base.EnsureChildControls();
        }

        public void InvokeClosed(ModalPopupClosedEventArgs args)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            var handlers = Closed;
            if (handlers != null)
            {
                handlers(this, args);
            }
        }
        #endregion

        protected void CloseButton_Click(object sender, EventArgs e)
        {
            InvokeClosed(new ModalPopupClosedEventArgs());
        }

        /// <summary>
        /// The message is assigned as InnerHtml, so it is rendered as markup. Its color comes from
        /// the current theme's good or bad color.
        /// </summary>
        private void DisplayMessage(string message, MessageGoodness messageGoodness)
        {
            divResults.InnerHtml = message;
            divResults.Style["color"] = PortalThemeManager.Current[messageGoodness == MessageGoodness.Good ? GarmeFen.Resources.Themes.ThemeComponents.BaseComponent.GoodColor : GarmeFen.Resources.Themes.ThemeComponents.BaseComponent.BadColor];
            divResults.Visible = true;

            this.RequestUpdate();
        }

        private void ShowRequiresRefreshPopup()
        {
            // The Yes and No keys are the enum names, which lets RequiresRefreshPopup_Closed match
            // PredefinedAction.Yes. Before closing, Yes sets window.ignoreNextBeforeUnloadPrompt
            // to true.
            _requiresRefreshPopup.Show(new SimpleMessageBoxDisplayArgs
            {
                Title = SettingsText.Title_LicenseUpdated,
                Message = SettingsText.Message_SaveLicenseRequiresBrowserRefresh,
                Options = new Dictionary<string, CommandAction>
                              {
                                  {
                                      SimpleMessageBoxOptions.Yes.ToString(),
                                      new
                                      CommandAction(
                                          ControlText.Label_Yes,
                                          "window.ignoreNextBeforeUnloadPrompt = true;")
                                      },
                                  {
                                      SimpleMessageBoxOptions.No.ToString(),
                                      new CommandAction(
                                          ControlText.Label_No)
                                      },
                              }
            });
        }

        /// <summary>
        /// This value only chooses the theme color used in DisplayMessage.
        /// </summary>
        private enum MessageGoodness
        {
            Good,
            Bad
        }

        private ILicenseStore _licenseStore;
        /// <summary>
        /// These protected fields are bound by name to the server controls declared in the
        /// control's markup.
        /// </summary>
        protected HtmlGenericControl NoLicenseFieldSet;
        protected HyperLink linkLicenseDownload;
        protected Label LicenseFailures;
        protected RadioButton DefaultLicense;
        protected RadioButton CustomLicense;
        protected TextBox txtClientGuid;
        protected Button bRequestLicense;
        protected Button CloseButton;
        protected HtmlGenericControl divLicenseServiceUrl;
        protected HtmlGenericControl divResults;
        protected HtmlGenericControl PopupDisplayLimiter;
        protected GridView LicenseDetailsGridView;
    }
}
