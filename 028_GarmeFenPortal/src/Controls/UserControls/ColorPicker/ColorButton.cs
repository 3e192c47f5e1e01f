/*
 * Renders a ribbon-style color button whose client object is set up entirely through script
 * descriptors, and turns the client's postback into a server event. During pre-render the control
 * registers with the page's ScriptManager. GetScriptDescriptors then serializes the
 * theme-evaluated default, selected and swatch colors, the preview image HTML and the client
 * callbacks. The selected color lives in a hidden input, so it travels with the form. On postback,
 * RaisePostBackEvent parses the JSON color info and passes it, with any ThemeReference, to
 * ColorSelected subscribers. ThemeManager must be set before descriptors are built.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Controllers;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Localization;
using GarmeFen.Portal.Pages;
using Pelvazo.Text;
using GarmeFen.Resources.Themes;
using Pelvazo.Helpers;

namespace GarmeFen.Portal.Controls.UserControls.ColorPicker
{
    public class ColorButton : BaseControl, IScriptControl, IPostBackEventHandler
    {
        protected HtmlGenericControl ColorButtonPreview;
        protected HtmlInputHidden ColorField;
        /// <summary>
        /// Token placed in the preview image URL; the same token is sent to the client as
        /// ColorPreviewReplaceString, alongside the preview HTML that contains it.
        /// </summary>
        private const string ColorPreviewReplaceString = "@@Color";

        public string ClientColorSelectedAction { get; set; }
        public string ClientInitAction { get; set; }

        public string ColorSelectorClientObjectName { get; set; }
        
        public string ImageUrl { get; set; }

        public string Tooltip { get; set; }

        protected override bool RenderTag => true;

        /// <summary>
        /// Stored as an attribute on the hidden field rather than in a backing field, so it is
        /// rendered with that input.
        /// </summary>
        public string FieldId { get => ColorField.Attributes["FieldId"]; set => ColorField.Attributes["FieldId"] = value; }

        /// <summary>
        /// Backed by the hidden input's value, so a color set on the client posts back with the
        /// form. An empty value means no selection, and ClientColorInfo then sends a null
        /// SelectedColor.
        /// </summary>
        public string SelectedColor { get => ColorField.Value; set => ColorField.Value = value; }

        public string DefaultColor { get; set; }

        // For themed components, need theme information and the enum passed back.
        public IThemeManager ThemeManager { get; set; }
        public Enum ThemeReference { get; set; }

        /// <summary>
        /// Built fresh on each read, and throws when ThemeManager is missing, so the theme manager
        /// must be assigned before descriptors are serialized. The default entry always exists,
        /// with an empty Expression and the evaluated DefaultColor as its Value. The selected entry
        /// is null when nothing is selected.
        /// </summary>
        private ColorPickerInfo ClientColorInfo
        {
            get
            {
                if (ThemeManager == null)
                {
                    throw new InvalidOperationException("ThemeManager is null for Color Picker");
                }
                var defaultColorInfo = new ComponentValueInfo
                {
                    Expression = string.Empty,
                    Value = ThemeManager.EvaluateComponentValue(DefaultColor),
                    Caption = ColorPickerText.Label_Default
                };
                return new ColorPickerInfo
                {
                    DefaultColor = defaultColorInfo,
                    SelectedColor = SelectedColor.IsNullOrEmpty()
                        ? null
                        : new ComponentValueInfo
                        {
                            Expression = SelectedColor,
                            Value = ThemeManager.EvaluateComponentValue(SelectedColor),
                            Caption = ThemeManager.GetComponentValueCaption(SelectedColor)
                        },
                    SwatchColors = ThemeManager.SwatchColors
                };
            }
        }

        public event EventHandler<NewColorPickerEventArgs> ColorSelected;

        private bool _enabled = true;
        /// <summary>
        /// The backing field starts as true, so the button is enabled unless turned off; the value
        /// is passed to the client descriptor.
        /// </summary>
        public bool Enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // RegisterScriptControl lets the ScriptManager collect this control's script
            // references, and RegisterScriptDescriptors has it emit the output of
            // GetScriptDescriptors when the page renders.
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            // Falls back to the page-wide color selector name when none was assigned, and writes
            // that fallback back into the property.
            if (ColorSelectorClientObjectName.IsNullOrEmpty())
            {
                ColorSelectorClientObjectName = PortalBody.GlobalColorPickerClientName;
            }
            var descriptor = new ExtractableScriptControlDescriptor(typeof(ColorButton).FullName, ClientID);
            descriptor.AddProperty("UniqueId", UniqueID);
            descriptor.AddProperty("ColorInfo", ClientColorInfo);
            descriptor.AddProperty("ColorSelector", ColorSelectorClientObjectName);
            descriptor.AddProperty("Enabled", Enabled);
            descriptor.AddProperty("ColorPreviewId", ColorButtonPreview.ClientID);
            descriptor.AddProperty("ColorPreviewReplaceString", ColorPreviewReplaceString);
            // Added only when set. AddScriptProperty emits the string as a script expression
            // rather than a quoted value, so it must be valid client code.
            if (ClientInitAction.IsNotEmpty())
                descriptor.AddScriptProperty("InitAction", ClientInitAction);

            // Three cases: a client callback is used if given. With no callback and no server
            // subscriber, the client gets the expression Function.empty. With server subscribers
            // and no callback, no ClientAction is sent at all.
            if (ClientColorSelectedAction.IsNotEmpty())
            {
                descriptor.AddScriptProperty("ClientAction", ClientColorSelectedAction);
            }
            else if (ColorSelected == null)
            {
                descriptor.AddScriptProperty("ClientAction", "Function.empty");
            }

            // Without an ImageUrl, the default primary-color image at the small button size is
            // used.
            var imageUrl = ImageUrl;
            if (imageUrl.IsNullOrEmpty())
            {
                imageUrl = ImageGeneratorUrlHelper.GetContentUrl("GarmeFen.Portal.Controls.UserControls.ResourceControls.Images.PrimaryColor.xaml", new UrlParameter(RibbonItem.ButtonSizeParam, RibbonItem.ButtonSmallSize));
            }

            // The color parameter is appended only when the URL lacks one. For example,
            // "img?Size=16" becomes "img?Size=16&Color=@@Color", while a URL already containing
            // "&Color=" is left as is.
            var image = new Image
                        {
                            ImageUrl = imageUrl + (imageUrl.Contains($"&{RibbonItem.ButtonColorParam}=") ? "" : $"&{RibbonItem.ButtonColorParam}={ColorPreviewReplaceString}"),
                            CssClass = "RibbonColorButtonPreview",
                            ToolTip = Tooltip
                        };

            // The image control is never added to the page; only its rendered HTML goes to the
            // client as the preview markup.
            descriptor.AddProperty("ColorPreviewHtml", image.ExtractControlContent().Html);

            yield return descriptor;
        }

        /// <summary>
        /// The control contributes no script references of its own.
        /// </summary>
        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            yield break;
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            // The event argument is the JSON text of a ComponentValueInfo.
            ComponentValueInfo result = JavaScriptHelper.GetJsonObject<ComponentValueInfo>(eventArgument);
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot lead to invoking null.
            var colorSelected = ColorSelected;
            if (colorSelected != null)
            {
                var args = new NewColorPickerEventArgs(result);
                // The theme component is attached only when one is set; otherwise ThemeComponent
                // stays null.
                if (ThemeReference != null)
                {
                    args.ThemeComponent = ThemeReference;
                }
                colorSelected.Invoke(this, args);
            }
        }
    }
    
    /// <summary>
    /// For new color pickers: ColorInfo will be set with the selected color info,
    /// as well as the associated theme component, if it can be determined.
    /// </summary>
    public class NewColorPickerEventArgs: EventArgs
    {
        public NewColorPickerEventArgs(ComponentValueInfo colorInfo)
        {
            ColorInfo = colorInfo;
        }
        
        /// <summary>
        /// The color info selected  
        /// </summary>
        public ComponentValueInfo ColorInfo { get; set; }
        /// <summary>
        /// The theme component value.  Used if possible - should get the expression
        /// to display, not the value.
        /// </summary>
        public Enum ThemeComponent { get; set; }
    }
}
