/*
 * Builds the server-side markup and client script descriptor for a designer drop zone that holds
 * tabs. CreateChildControls sets the CSS class and a guid attribute, then
 * RenderPlaceholderContents adds child controls in a fixed order: optional compress button,
 * template grid, help icon, title, height helper, tabs, progress indicator, tail spacer and two
 * inline SVG cursors. Tabs and templates are read only when child controls are created, so AddTab,
 * AddTabs and RegisterTemplates must run before that. During pre-render the control registers with
 * the page's ScriptManager, and GetScriptDescriptors passes its properties and option event
 * mappings to the client through the descriptor a subclass supplies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders;
using GarmeFen.Portal.Controls.QueryPlaceholders;
using Pelvazo.Web.Core;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Text;
using Pelvazo.Utilities;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Subclasses supply the client descriptor through ScriptControlDescriptor; if it returns null,
    /// no script descriptor is emitted at all.
    /// </summary>
    public abstract class DesignPlaceholder : WebControl, IScriptControl
    {
        /// <summary>
        /// Stays null until RegisterTemplates is called, and while null no template grid is
        /// rendered.
        /// </summary>
        private IEnumerable<PlaceholderTemplateInformation> _templates;
        private int _templateColumns;
        private int _popupDelay;
        private string _disabledPlaceholderTip;
        private IContentUrlResolver _urlResolver;
        /// <summary>
        /// Tabs are rendered as child controls in the order they sit in this list.
        /// </summary>
        private List<DesignPlaceholderTab> _tabs = new List<DesignPlaceholderTab>();
        protected DesignPlaceholder()
        {
            // View state is off, so client enablement and resizing start on for every instance
            // unless a caller turns them off.
            EnableViewState = false;
            ClientEnabled = true;
            Resizable = true;
        }

        /// <summary>
        /// Only this constructor assigns a fresh PlaceholderGuid; the parameterless one leaves it
        /// Guid.Empty unless a caller sets it.
        /// </summary>
        protected DesignPlaceholder(string name, string description, string helpText, bool verticallyOrientated) : this()
        {
            Name = name;
            Description = description;
            HelpText = helpText;
            VerticallyOrientated = verticallyOrientated;
            PlaceholderGuid = Guid.NewGuid();
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public string HelpText { get; set; }
        public bool VerticallyOrientated { get; set; }
        public bool Resizable { get; set; }
        public bool Compressed { get; set; }
        public Control MatchedSizeElement { get; set; }
        public bool ClientEnabled { get; set; }
        protected ContentPath ImagePath { get; set; }
        public Guid? DefaultTemplate { get; set; }
        public Guid? SecondaryTemplate { get; set; }
        public Guid PlaceholderGuid { get; set; }
        public Guid HighlightedTab { get; set; }
        public bool DraggableTitle { get; set; }

        [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
            AddAttributesToRender(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // Replaces any CssClass set earlier; a vertical placeholder ends up with
            // "DesignPlaceholder VerticalPlaceholder".
            CssClass = "DesignPlaceholder " + (VerticallyOrientated ? "VerticalPlaceholder" : "HorizontalPlaceholder");
            // The placeholder's identity is written onto the outer div so it appears in the
            // markup.
            Attributes["guid"] = PlaceholderGuid.ToString();
            RenderPlaceholderContents();
        }

        public static bool ShouldBeCompressed(IEnumerable<DesignPlaceholderTab> tabs)
        {
            // Sums the text lengths of all tabs; three tabs of 60 characters give 180, which is
            // over 150 and compresses, while exactly 150 does not.
            return tabs.Sum(t => t.Text.Length) > 150;
        }

        protected virtual void RenderPlaceholderContents()
        {
            if (Resizable)
            {
                // Once Compressed is true it stays true, and it is only recomputed when Resizable
                // is set; a non-resizable placeholder keeps whatever value the caller gave.
                Compressed = Compressed || ShouldBeCompressed(Tabs);
                RenderCompressButton();
            }
            // The call order here fixes the order of the child elements in the rendered markup.
            RenderTemplates();
            RenderIcon();
            RenderTitle();
            RenderHeightHelper();
            RenderPlaceholderTabs();
            RenderProgressIndicator();
            RenderTailSpacer();
            RenderCursor();
        }

        private void RenderHeightHelper()
        {
            var helper = new HtmlGenericControl("SPAN");
            helper.Attributes["class"] = "HeightHelper";
            Controls.Add(helper);
        }

        protected void RenderCompressButton()
        {
            var placeholderButton = new HtmlGenericControl("span");
            placeholderButton.Attributes["class"] = "PlaceholderButton";
            Controls.Add(placeholderButton);

            // Both images are always emitted, distinguished only by their DisableCompress and
            // EnableCompress classes.
            var expandImg = new HtmlImage { Src = ContentUrlResolver.Instance.Create(PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_placeholder_expand_png) };
            expandImg.Attributes["class"] = "DisableCompress";
            placeholderButton.Controls.Add(expandImg);

            var compressImg = new HtmlImage { Src = ContentUrlResolver.Instance.Create(PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_placeholder_compress_png) };
            compressImg.Attributes["class"] = "EnableCompress";
            placeholderButton.Controls.Add(compressImg);
        }

        protected void RenderProgressIndicator()
        {
            var progressIndicator = new HtmlGenericControl("span");
            progressIndicator.Attributes["class"] = "PlaceholderProgressIndicator";
            Controls.Add(progressIndicator);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The injected resolver is captured here, so RenderIcon depends on OnInit having run
            // first.
            Modules.FakeInjection.Construct.With<IContentUrlResolver>(urlResolver => _urlResolver = urlResolver);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // ScriptManager.GetCurrent returns null when the page has no ScriptManager, so this
            // control requires one on the page.
            ScriptManager.GetCurrent(Page).RegisterScriptControl(this);
            ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Builds the child controls if they were not created earlier in the lifecycle, so the
            // tabs and templates in place at this point are what gets rendered.
            EnsureChildControls();
            base.Render(writer);
        }

        /// <summary>
        /// Only stores the values; the grid itself is built later in RenderTemplates, with a popup
        /// delay of 900 unless one is given.
        /// </summary>
        public void RegisterTemplates(IEnumerable<PlaceholderTemplateInformation> templates, int columns, int popupDelay = 900)
        {
            _templates = templates;
            _templateColumns = columns;
            _popupDelay = popupDelay;
        }

        protected IList<DesignPlaceholderTab> Tabs { get { return _tabs; } }
        public string DisabledPlaceholderTip
        {
            get
            {
                // Falls back lazily to the localized disabled-placeholder text, so setting null
                // brings the default back on the next read.
                _disabledPlaceholderTip = _disabledPlaceholderTip ?? QueryPlaceholderText.Error_DisabledPlaceholder;
                return _disabledPlaceholderTip;
            }
            set { _disabledPlaceholderTip = value; }
        }
        public bool AutoResize { get; set; }
        public bool EnableClientSideSelection { get; set; }

        public DesignPlaceholderTab AddTab(DesignPlaceholderTab tab)
        {
            Tabs.Add(tab);
            return tab;
        }

        public void AddTabs(IEnumerable<DesignPlaceholderTab> tabs)
        {
            tabs.ForEach(t => AddTab(t));
        }

        public void Clear()
        {
            // Removes only the tabs; registered templates are kept.
            Tabs.Clear();
        }

        private string _statePocketKey;

        public string StatePocketKey
        {
            get { return _statePocketKey; }
            set { _statePocketKey = value; }
        }

        protected void RenderTitle()
        {
            var title = new HtmlGenericControl("span");
            // Shows Name whenever there are tabs or no description; a placeholder with no tabs and
            // a description shows the description instead.
            title.InnerText = Tabs.Any() || Description.IsNullOrEmpty() ? Name : Description;
            title.Attributes["class"] = "PlaceholderHead";
            if (DraggableTitle) title.Attributes["class"] += " is-PlaceholderHead-draggable";
            Controls.Add(title);
        }

        protected void RenderTemplates()
        {
            if (_templates == null) return;
            // The grid is loaded from its user control file and cast, so the control at that path
            // must be a PlaceholderTemplateGrid.
            var templateGrid = (PlaceholderTemplateGrid)Page.LoadControl("~/Controls/QueryDesigners/QueryPlaceholders/PlaceholderTemplateGrid.ascx");
            templateGrid.PlaceholderGuid = PlaceholderGuid;
            templateGrid.MaxColumns = _templateColumns;
            templateGrid.PopupDelay = _popupDelay;
            templateGrid.Items.AddRange(_templates);
            Controls.Add(templateGrid);
            // Binding happens after the grid has joined this control's Controls collection.
            templateGrid.BindTemplateGrid();
        }

        protected void RenderIcon()
        {
            var icon = ImagePath.Safe(p => new HtmlImage { Src = _urlResolver.Create(ImagePath) });
            // If no image path produced an icon but help text exists, the standard information SVG
            // is used instead.
            if (icon == null && HelpText.IsNotEmpty()) icon = new HtmlImage { Src = _urlResolver.Create(WebCoreContent.Images_Information_svg) };
            if (icon != null)
            {
                // The help text becomes the icon's tooltip, and the icon is fixed at 16 by 16.
                icon.Attributes["title"] = HelpText;
                icon.Attributes["class"] = "PlaceholderHelp";
                icon.Width = icon.Height = 16;

                var placeholderButton = new HtmlGenericControl("span");
                placeholderButton.Attributes["class"] = "PlaceholderButton";
                placeholderButton.Controls.Add(icon);
                Controls.Add(placeholderButton);
            }
        }

        protected void RenderTailSpacer()
        {
            var tail = new HtmlGenericControl("span");
            tail.Attributes["class"] = "PlaceholderTail";
            Controls.Add(tail);
        }

        protected void RenderCursor()
        {
            // GetType() gives the concrete subclass, so the cursor SVGs are read from that
            // subclass's assembly and must be embedded there.
            var assembly = GetType().Assembly;

            var shortCursor = new HtmlGenericControl("div");
            shortCursor.Attributes["class"] = "cursor-short";
            // The SVG markup is inserted as raw inner HTML, not as an image reference.
            shortCursor.InnerHtml = StringResource.GetStringResource(assembly, "GarmeFen.Portal.Images.Cursor.svg");
            Controls.Add(shortCursor);

            var longCursor = new HtmlGenericControl("div");
            longCursor.Attributes["class"] = "cursor-long";
            longCursor.InnerHtml = StringResource
                .GetStringResource(assembly, "GarmeFen.Portal.Images.CursorLong.svg");

            Controls.Add(longCursor);
        }

        protected void RenderPlaceholderTabs()
        {
            // Tabs are added in list order after the title and height helper.
            Tabs.ForEach(tab => { Controls.Add(tab); });
        }

        public IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var descriptor = ScriptControlDescriptor;
            // Without a subclass descriptor the iterator ends here, with nothing yielded.
            if (descriptor == null) yield break;

            descriptor.AddProperty("StatePocketKey", StatePocketKey);
            descriptor.AddProperty("PlaceholderId", PlaceholderGuid);
            // An unset highlighted tab (Guid.Empty) goes to the client as an empty string instead
            // of a zero guid.
            descriptor.AddProperty("HighlightedTab", HighlightedTab.Equals(Guid.Empty) ? string.Empty : HighlightedTab.ToString());
            descriptor.AddProperty("Enabled", ClientEnabled);
            descriptor.AddProperty("Name", Name);
            // The client always gets a description, falling back to Name when Description is null
            // or empty.
            descriptor.AddProperty("Description", Description.IsNullOrEmpty() ? Name : Description);
            descriptor.AddProperty("DefaultTemplate", DefaultTemplate.HasValue ? DefaultTemplate.Value.ToString() : null);
            descriptor.AddProperty("SecondaryTemplate", SecondaryTemplate.HasValue ? SecondaryTemplate.Value.ToString() : null);
            // An empty string tells the client there is no element to match its size to.
            descriptor.AddProperty("MatchedSizeElementId", MatchedSizeElement != null ? MatchedSizeElement.ClientID : string.Empty);
            descriptor.AddProperty("Compressed", Compressed);
            descriptor.AddProperty("DisabledPlaceholderTip", DisabledPlaceholderTip);
            descriptor.AddProperty("AutoResize", AutoResize);
            descriptor.AddProperty("EnableSelection", EnableClientSideSelection);

            // The option provider is looked up by StatePocketKey, and its event mappings are added
            // as a script property built from JSON, not as a quoted string.
            var eventMappingFor = OptionProviderService.FromStatePocketKey<DesignPlaceholderOptionProvider>(StatePocketKey);
            descriptor.AddScriptProperty("OptionItemEventMapping",
                eventMappingFor.GetClientEventMappings(this).LegacyToJson());

            yield return descriptor;
        }

        public IEnumerable<ScriptReference> GetScriptReferences()
        {
            // The control needs no script references of its own.
            yield break;
        }

        public abstract ScriptControlDescriptor ScriptControlDescriptor { get; }
    }
}
