/*
 * Builds the ribbon for the report pack view and binds its buttons to the view's postback
 * handlers. Init reads the organization-scoped profile from the control's state pocket. GetItems
 * then collects four tab builders in order: insert, data, table of contents and section options.
 * The builders read a lazily created ReportPackController for the control type, the selected item
 * and the current print and grouping values. Each clickable item's Name is an option item type,
 * and GetPostbackActions maps that same type to a ReportPackView handler.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;
using GarmeFen.Resources.Printing;
using GarmeFen.Core.Security;
using GarmeFen.Portal.ClientControls;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks;
using GarmeFen.Portal.Modules;
using GarmeFen.Resources.ReportPacks;
using Pelvazo.UI.OptionItems;
using GarmeFen.Core.Localization;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks
{
    /// <summary>
    /// Marked serializable so the provider can be stored with the control's state. The protected
    /// constructor below restores it from that serialized form.
    /// </summary>
    [Serializable]
    public class ReportPackOptionProvider : ControlOptionProvider<ReportPackView>
    {
        public ReportPackOptionProvider() : base()
        {

        }

        /// <summary>
        /// Deserialization constructor. It passes the serialized data to the base class so the base
        /// state comes back, and it sets nothing of its own.
        /// </summary>
        protected ReportPackOptionProvider(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Profile for the current organization, set only by Init. Every tab builder reads it (for
        /// example through IsUsingNewUI), so Init must run before GetItems or those calls
        /// dereference null.
        /// </summary>
        private IOrganizationScopedProfile _profile;
        protected override void Init()
        {
            // Base initialization runs first, so base state is ready before the profile lookup.
            base.Init();

            // The profile is resolved from the state pocket keyed by this control and arrives
            // through a callback. _profile stays null unless the callback runs.
            FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey).With<IOrganizationScopedProfile>(profile => _profile = profile);
        }

        /// <summary>
        /// Builds the complete ribbon item list for this control.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemBase> GetItems()
        {
            // The builders are iterator methods, so each AddRange enumerates one of them at once.
            // Tabs therefore enter the list in call order, and a builder that yields nothing adds
            // nothing.
            List<PelvazoOptionItemBase> items = new List<PelvazoOptionItemBase>();

            items.AddRange(RibbonTabInsert());
            items.AddRange(RibbonTabData());
            items.AddRange(RibbonTabTableOfContents());
            items.AddRange(RibbonTabSectionOptions());

            return items;
        }
        /// <summary>
        /// Created on first use and then reused, so every builder in one GetItems call reads the
        /// same controller instance.
        /// </summary>
        ReportPackController _controller;
        /// <summary>
        /// The controller is keyed by the same state pocket key as the profile lookup, so both read
        /// the same control's state.
        /// </summary>
        ReportPackController Controller => _controller ?? (_controller = new ReportPackController(ControlStatePocket.StatePocketKey));
        /// <summary>
        /// Yields an empty sequence, so no option item gets a controller-side mapping. Every
        /// server-side item is routed through GetPostbackActions instead.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
        {
            yield break;
        }

        /// <summary>
        /// Pairs each server-handled option item type with the ReportPackView method to call on
        /// postback. The types here match the Name values set on the ribbon items below, and that
        /// match is what links a click to its handler. Renaming a type in only one place breaks the
        /// link.
        /// </summary>
        protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(ReportPackView control)
        {
            // The header, footer and page number items exist only while a section break is
            // selected, but they are mapped regardless of what is selected.
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.SectionOptions.Header), control.Header_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.SectionOptions.Footer), control.Footer_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.SectionOptions.PageNumber), control.PageNumbering_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.GroupByRepeats), control.GroupByRepeats_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Insert.BlankPage), control.InsertBlankPage_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Insert.SectionBreak), control.InsertSection_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Insert.TableOfContents), control.InsertToc_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.TableOfContents.Edit), control.EditToc_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.TableOfContents.Margins), control.PrintMargins_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.TableOfContents.OrientationOptions.Landscape), control.PrintOrientationLandscape_Action);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.TableOfContents.OrientationOptions.Portrait), control.PrintOrientationPortrait_Action);
            // Each page-size option is its own type with its own handler. The dropdowns that hold
            // these options have no mapping, because they handle no events themselves.
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.TableOfContents.PageSizeOptions.A3), control.PrintPageSizeA3_Click);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.TableOfContents.PageSizeOptions.A4), control.PrintPageSizeA4_Click);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.TableOfContents.PageSizeOptions.A5), control.PrintPageSizeA5_Click);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.TableOfContents.PageSizeOptions.Legal), control.PrintPageSizeLegal_Click);
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.TableOfContents.PageSizeOptions.Letter), control.PrintPageSizeLetter_Click);
        }

        /// <summary>
        /// Yields exactly one tab, with no design-mode check, so the group-by-repeats toggle is
        /// offered in every control type.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> RibbonTabData()
        {
            // With the new UI the toggle goes on the Home option item. Otherwise it goes on a
            // separate Data tab.
            RibbonItem ribbonHomeOption = _profile.IsUsingNewUI() ? OptionItemTypes.Tabs.Home.CreateOptionItem() : OptionItemTypes.Tabs.Data.CreateTab();
            ribbonHomeOption.Items.Add(GroupByRepeatsItem());
            yield return ribbonHomeOption;
        }

        /// <summary>
        /// The toggle's Checked state is copied from the controller's resource instance at build
        /// time. It reflects the stored GroupByRepeats value, and GroupByRepeats_Action handles a
        /// change.
        /// </summary>
        private RibbonItem GroupByRepeatsItem()
        {
            return new ToggleRibbonButton(EventHandlerLocation.Server)
            {
                Name = typeof(OptionItemTypes.Data.GroupByRepeats),
                SortOrder = 5,
                Text = ReportPackText.Label_GroupByRepeats,
                Group = ReportPackText.Group_Order,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_CollateBySlice_svg,
                ToolTip = ReportPackText.Tooltip_GroupByRepeats,
                Checked = this.Controller.ResourceInstance.GroupByRepeats,
            };
        }

        /// <summary>
        /// Yields one tab only in design mode and only while the selected report pack item is a
        /// section break. In every other case it yields nothing, so the header, footer and page
        /// number controls disappear.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> RibbonTabSectionOptions()
        {
            if (Controller.ControlType != ResourceControlType.Design)
            {
                yield break;
            }

            // The pattern match both filters by type and binds sectionBreak, whose PageNumbering
            // value feeds the dropdown further down.
            if (Controller.SelectedReportPackItem is SectionBreakReportPackItem sectionBreak)
            {
                // In the new UI the Home option item is used instead of a dedicated Section
                // Options tab. The tab properties, including accelerator "s", apply only to the
                // old-UI tab.
                var ribbonSectionOptionsTab = _profile.IsUsingNewUI() ? OptionItemTypes.Tabs.Home.CreateOptionItem() : new RibbonItem(EventHandlerLocation.None)
                {
                    Name = typeof(OptionItemTypes.Tabs.SectionOptions),
                    SortOrder = 10,
                    Text = ReportPackText.Label_SectionOptions,
                    ToolTip = ReportPackText.Label_SectionOptions,
                    Accelerator = "s"
                };

                // Header and footer use sort orders 5 and 10 within the Options group, which
                // places Header before Footer.
                var sectionOptionsHeader = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.SectionOptions.Header),
                    SortOrder = 5,
                    Text = ReportPackText.Label_Header,
                    Group = UserControlText.Group_Options,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Header_svg
                };
                ribbonSectionOptionsTab.Items.Add(sectionOptionsHeader);

                var sectionOptionsFooter = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.SectionOptions.Footer),
                    SortOrder = 10,
                    Text = ReportPackText.Label_Footer,
                    Group = UserControlText.Group_Options,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Footer_svg
                };
                ribbonSectionOptionsTab.Items.Add(sectionOptionsFooter);

                // build pagenumbers drop down
                var popWithPrintOptions = new GarmeFen.Portal.Controls.UserControls.RibbonHelpers.PrintOptionItemProvider(null, UserControlText.Group_Options, 15, _profile, "");
                // The dropdown is built from the section break's current page numbering setting
                // and is named with the PageNumber type. That name ties it to PageNumbering_Action
                // in GetPostbackActions.
                var sectionOptionsPageNumberAlignment = popWithPrintOptions.BuildPageNumbersDropDown(sectionBreak.PageNumbering, typeof(OptionItemTypes.SectionOptions.PageNumber));
                ribbonSectionOptionsTab.Items.Add(sectionOptionsPageNumberAlignment);
                yield return ribbonSectionOptionsTab;
            }
        }

        /// <summary>
        /// Yields the Insert tab only in design mode; in any other control type no insert actions
        /// are offered.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> RibbonTabInsert()
        {
            if (Controller.ControlType != ResourceControlType.Design)
            {
                yield break;
            }

            // The old-UI tab uses accelerator "i". In the new UI the Home option item is used
            // instead.
            var ribbonInsertationTab = _profile.IsUsingNewUI() ? OptionItemTypes.Tabs.Home.CreateOptionItem() : new RibbonItem(EventHandlerLocation.None)
            {
                Name = typeof(OptionItemTypes.Tabs.Insert),
                SortOrder = 5,
                Text = ReportPackText.Label_Insert,
                Accelerator = "i"
            };


            // Group is set only in the new UI, where the Insert label sorts these items into their
            // own group. In the old UI it is null, because the separate Insert tab already groups
            // them.
            var insertation_sectionBreak = new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(OptionItemTypes.Insert.SectionBreak),
                Text = ReportPackText.Label_SectionBreak,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Section_Break_svg,
                Group = _profile.IsUsingNewUI() ? ReportPackText.Label_Insert : null,
            };
            ribbonInsertationTab.Items.Add(insertation_sectionBreak);

            // The blank page and section break buttons are always present on this tab, unlike the
            // table of contents button below.
            var insertation_pageBreak = new RibbonItem(EventHandlerLocation.Server)
            {
                Name = typeof(OptionItemTypes.Insert.BlankPage),
                Text = ReportPackText.Label_BlankPage,
                ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_BlankPage_svg,
                Group = _profile.IsUsingNewUI() ? ReportPackText.Label_Insert : null,
            };
            ribbonInsertationTab.Items.Add(insertation_pageBreak);


            // The insert table-of-contents button appears only while TocPosition is -1. For
            // example, with TocPosition 0 or 3 the button is left out, so the insert command
            // cannot be offered twice from this tab.
            if (Controller.TocPosition == -1)
            {
                var insertation_tableOfContents = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.Insert.TableOfContents),
                    Text = ReportPackText.Label_TOC,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Table_of_Contents_svg,
                    Group = _profile.IsUsingNewUI() ? ReportPackText.Label_Insert : null
                };
                ribbonInsertationTab.Items.Add(insertation_tableOfContents);
            }

            yield return ribbonInsertationTab;
        }

        /// <summary>
        /// Yields the table-of-contents tab only in design mode and only while a TocReportPackItem
        /// is selected. Its print settings decide which orientation and page size options start
        /// checked.
        /// </summary>
        private IEnumerable<PelvazoOptionItemBase> RibbonTabTableOfContents()
        {
            if (Controller.ControlType != ResourceControlType.Design)
            {
                yield break;
            }

            if (Controller.SelectedReportPackItem is TocReportPackItem tableOfContents)
            {
                // These are the selected table of contents' own print settings, and every Checked
                // value below is compared against them.
                PrintOptions defaultPrintSettings = tableOfContents.PrintSettings;

                // The old-UI tab is named with the Insert.TableOfContents type and uses
                // accelerator "t". In the new UI the Home option item is used instead.
                var ribbonTableOfContentsTab = _profile.IsUsingNewUI() ? OptionItemTypes.Tabs.Home.CreateOptionItem() : new RibbonItem(EventHandlerLocation.None)
                {
                    Name = typeof(OptionItemTypes.Insert.TableOfContents),
                    SortOrder = 5,
                    Text = ReportPackText.Label_TOC,
                    Accelerator = "t"
                };

                // Edit, Margins and both dropdowns are limited to the Ribbon display target and
                // share the Print group in the new UI.
                var tocEdit = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.Edit),
                    Text = ReportPackText.Label_Edit,
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_ReportPacks_Edit_svg,
                    Group = _profile.IsUsingNewUI() ? UserControlText.Label_Print : null,
                };
                ribbonTableOfContentsTab.Items.Add(tocEdit);

                // The dropdown is a container with no event handling. SingleSelect allows only one
                // of its two child options to be chosen.
                var tocOrientationDropdown = new DropDown(EventHandlerLocation.None)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.Orientation),
                    Text = UserControlText.Label_Orientation,
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_PageOrientation_svg,
                    SingleSelect = true,
                    Group = _profile.IsUsingNewUI() ? UserControlText.Label_Print : null,
                };
                ribbonTableOfContentsTab.Items.Add(tocOrientationDropdown);

                // Landscape and Portrait each test Orientation for equality. If Orientation holds
                // another value, neither starts checked.
                var tocOrientation_Landscape = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.OrientationOptions.Landscape),
                    Text = UserControlText.Label_Landscape,
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Checked = (defaultPrintSettings.Orientation == PrintPageOrientation.Landscape),
                    Size = OptionItemSize.Small,
                    Group = _profile.IsUsingNewUI() ? UserControlText.Label_Print : null,
                };
                var tocOrientation_Portrait = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.OrientationOptions.Portrait),
                    Text = UserControlText.Label_Portrait,
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Checked = (defaultPrintSettings.Orientation == PrintPageOrientation.Portrait),
                    Size = OptionItemSize.Small,
                    Group = _profile.IsUsingNewUI() ? UserControlText.Label_Print : null,
                };

                // The children are added after the dropdown is already on the tab. This works
                // because the tab holds a reference to the same dropdown object.
                tocOrientationDropdown.Items.Add(tocOrientation_Landscape);
                tocOrientationDropdown.Items.Add(tocOrientation_Portrait);

                // Groups the five page-size options in one single-select container with no handler
                // of its own.
                var tocPageSizeDropdown = new DropDown(EventHandlerLocation.None)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.PageSize),
                    Text = UserControlText.Label_PageSize,
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_PageSize_svg,
                    SingleSelect = true,
                    Group = _profile.IsUsingNewUI() ? UserControlText.Label_Print : null
                };
                ribbonTableOfContentsTab.Items.Add(tocPageSizeDropdown);

                // Each page-size option compares PageSize with one enum value, so at most one
                // starts checked. For example, with PageSize A4 only the A4 item is checked. A
                // size outside these five leaves all five unchecked. Option text comes from the
                // enum's localized name.
                var tocPageSize_A3 = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.PageSizeOptions.A3),
                    Text = PrintPageSize.A3.GetLocalized(),
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Checked = (defaultPrintSettings.PageSize == PrintPageSize.A3),
                    Size = OptionItemSize.Small
                };
                tocPageSizeDropdown.Items.Add(tocPageSize_A3);

                var tocPageSize_A4 = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.PageSizeOptions.A4),
                    Text = PrintPageSize.A4.GetLocalized(),
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Checked = (defaultPrintSettings.PageSize == PrintPageSize.A4),
                    Size = OptionItemSize.Small
                };
                tocPageSizeDropdown.Items.Add(tocPageSize_A4);

                var tocPageSize_A5 = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.PageSizeOptions.A5),
                    Text = PrintPageSize.A5.GetLocalized(),
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Checked = (defaultPrintSettings.PageSize == PrintPageSize.A5),
                    Size = OptionItemSize.Small
                };
                tocPageSizeDropdown.Items.Add(tocPageSize_A5);

                var tocPageSize_Legal = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.PageSizeOptions.Legal),
                    Text = PrintPageSize.Legal.GetLocalized(),
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Checked = (defaultPrintSettings.PageSize == PrintPageSize.Legal),
                    Size = OptionItemSize.Small
                };
                tocPageSizeDropdown.Items.Add(tocPageSize_Legal);

                var tocPageSize_Letter = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.PageSizeOptions.Letter),
                    Text = PrintPageSize.Letter.GetLocalized(),
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    Checked = (defaultPrintSettings.PageSize == PrintPageSize.Letter),
                    Size = OptionItemSize.Small
                };
                tocPageSizeDropdown.Items.Add(tocPageSize_Letter);

                // The margins button is a direct server-handled item on the tab and is mapped to
                // PrintMargins_Action.
                var tocMargins = new RibbonItem(EventHandlerLocation.Server)
                {
                    Name = typeof(OptionItemTypes.TableOfContents.Margins),
                    Text = UserControlText.Label_Margins,
                    DisplayTargets = OptionDisplayTargets.Ribbon,
                    ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_Images_PageMargins_svg,
                    Group = _profile.IsUsingNewUI() ? UserControlText.Label_Print : null,
                };
                ribbonTableOfContentsTab.Items.Add(tocMargins);

                // Yielded only after every child is added, so callers receive a fully built tab.
                yield return ribbonTableOfContentsTab;
            }
        }

    }
}
