/*
 * Builds the single data tab of the option ribbon for a publication rule view and tells the
 * framework which view handler each item raises. Every item's checked, enabled and icon state is
 * read from the publication rule held in the control state pocket. That covers the attachment
 * format menu, the event toggles, the history button, the distribution-type menu and the
 * test-publication controls. Init must run before the mapping and item methods, because they
 * dereference the profile and the slicer-member limit that Init assigns. The resource-explorer
 * picker mode option decides whether choosing a custom folder goes through a server postback or
 * through the client event "onCustomTypeSelected".
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.UI;
using GarmeFen.Portal;
using GarmeFen.Portal.ClientControls.Ribbon;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Modules;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Resources;
using GarmeFen.Resources.PublicationRules;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;
using Pelvazo.Web.Core;

/// <summary>
/// The deserialization constructor only passes through to base, so the two injected fields below
/// are filled by Init and not by either constructor; the icon map is rebuilt by its field
/// initializer in both constructors.
/// </summary>
[Serializable]
public class PublicationRuleViewOptionProvider : ControlOptionProvider<PublicationRuleView>
{
    /// <summary>
    /// Null until Init assigns it; it is read to test the picker mode option and the new UI.
    /// </summary>
    private IOrganizationScopedProfile _profile;
    /// <summary>
    /// Its Value becomes the upper bound of the test-slice spin edit in SlicerDependentItems.
    /// </summary>
    private PublicationMaxSlicerMembers _publicationMaxSlicerMembers;

    /// <summary>
    /// CreateFileFormatOption reads this map with the indexer, so every format that
    /// PermittedFileFormats can return needs an entry here or a KeyNotFoundException is thrown.
    /// AttachmentsFormatMenu checks ContainsKey only for the rule's current format.
    /// </summary>
    private readonly Dictionary<FileFormat, ContentPath> _fileFormatImages = new Dictionary<FileFormat, ContentPath>
    {
        {FileFormat.Pdf, PortalContent.Images_Sprited_pdf_blob_svg},
        {FileFormat.Excel, PortalContent.Images_Sprited_excel_blob_svg},
        {FileFormat.Csv, PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_ShowPivotTable_svg},
        {FileFormat.ChartImage, PortalContent.Images_Sprited_chart_svg}
    };

    public PublicationRuleViewOptionProvider()
    {
    }

    protected PublicationRuleViewOptionProvider(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    /// <summary>
    /// The base initialization runs first, then the profile and the slicer limit are pulled from
    /// the state pocket keyed by ControlStatePocket.StatePocketKey.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        FakeInjection.ForStatePocket(ControlStatePocket.StatePocketKey)
            .With<IOrganizationScopedProfile, PublicationMaxSlicerMembers>((profile, publicationMaxSlicerMembers) =>
            {
                _profile = profile;
                _publicationMaxSlicerMembers = publicationMaxSlicerMembers;
            });
    }

    /// <summary>
    /// Items are matched to handlers by their Name type. The two dropdowns, FileFormat and
    /// DistributionType, have no mapping; only their children do. Every file format child shares
    /// FileFormatItem and so reaches AttachmentFormat_Action. Slack is mapped here even when its
    /// menu item is not created.
    /// </summary>
    protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(PublicationRuleView control)
    {
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.SendTestPublication), control.SendTestPublication_Action);
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.FilterConditions), control.FilterConditions_Action);
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.NumberTestSlices), control.NumberTestSlices_Action);
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.Disable), control.Disable_Action);
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.NotifyDistributionResults), control.NotifyDistributionResults_Action);
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.History), control.History_Action);
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.Attachments.FileFormatItem), control.AttachmentFormat_Action);
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.Attachments.Email), control.DistributeEmail_Action);
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.Attachments.Slack), control.DistributeSlack_Action);
        yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.Attachments.PersonalFolder), control.DistributePersonalFolder_Action);

        // In picker mode Custom is left out here and wired in GetClientEventMappings instead, so
        // exactly one of the two routes exists for it, matching the handler location chosen in
        // CreateCustomOptionItem.
        if (!_profile.Options.IsUsingResourceExplorerPickerMode())
        {
            yield return new PelvazoOptionItemMapping(typeof(OptionItemTypes.Data.Attachments.Custom), control.DistributeCustomFolder_Action);
        }
    }

    /// <summary>
    /// This yields a mapping only in picker mode, which sends the Custom item's selection to the
    /// client-side "onCustomTypeSelected" event on the given control.
    /// </summary>
    public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
    {
        if (_profile.Options.IsUsingResourceExplorerPickerMode())
        {
            yield return new ClientEventMapping(control, "onCustomTypeSelected", typeof(OptionItemTypes.Data.Attachments.Custom));
        }
    }

    /// <summary>
    /// The provider defines no controller actions, so this sequence is always empty.
    /// </summary>
    protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
    {
        yield break;
    }

    /// <summary>
    /// Each read looks the reference up in the state pocket again and casts it directly. If
    /// ResourceForWrite is not a PublicationRule, it throws InvalidCastException.
    /// </summary>
    private PublicationRule ResourceInstance
    {
        get { return (PublicationRule)((IResourceReference)ControlStatePocket[ResourceSessionExtensions.ResourceReferenceSessionKey]).ResourceForWrite; }
    }

    /// <summary>
    /// Items sort within their groups: Attachments holds the format menu (20) and the distribution
    /// type menu (30). Events holds filter conditions (25), disable (30) and notify (30). Show
    /// holds history (50), and Test Publication holds send test (25) and the spin edit (26).
    /// </summary>
    protected override IEnumerable<PelvazoOptionItemBase> GetItems()
    {
        var optionsTab = OptionItemTypes.Tabs.Data.CreateTab();

        // The list is materialized because it is enumerated several times, by Any, Contains, First
        // and the foreach in AttachmentsFormatMenu.
        var permittedFileFormats = ResourceInstance.PermittedFileFormats().ToList();

        // This guard is required because AttachmentsFormatMenu calls First on the list, which
        // throws on an empty sequence; with no permitted formats the menu is simply omitted.
        if (permittedFileFormats.Any())
        {
            optionsTab.Items.Add(AttachmentsFormatMenu(permittedFileFormats));
        }

        // This toggle shows and flips the rule's FilterConditions flag, and its postback goes to
        // FilterConditions_Action.
        RibbonItem eventAttachmentBackup = new ToggleRibbonButton(EventHandlerLocation.Server)
        {
            Name = typeof(OptionItemTypes.Data.FilterConditions),
            SortOrder = 25,
            Text = PublicationRuleText.Label_FilterConditions,
            ToolTip = PublicationRuleText.Tooltip_FilterConditions,
            Group = PublicationRuleText.Group_Events,
            Checked = ResourceInstance.FilterConditions,
            ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PublicationRules_Images_FilterConditions_svg
        };

        optionsTab.Items.Add(eventAttachmentBackup);

        RibbonItem disablePublicationRule = new ToggleRibbonButton(EventHandlerLocation.Server)
        {
            Name = typeof(OptionItemTypes.Data.Disable),
            SortOrder = 30,
            Text = PublicationRuleText.Label_Disable,
            ToolTip = PublicationRuleText.Tooltip_Disable,
            Group = PublicationRuleText.Group_Events,
            Checked = ResourceInstance.Disabled,
            ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PublicationRules_Images_DisableEvent_svg
        };

        optionsTab.Items.Add(disablePublicationRule);

        // History is shown but disabled unless the current user holds ResourceManagement on the
        // rule's organization, and its tooltip switches to the disabled text in that case.
        var hasPermissionForHistory = SecurityService.CanPerform(ResourceInstance.Organization, OrganizationPermissionAction.ResourceManagement, User.CurrentUser);

        RibbonItem historyRibbonElement = new RibbonItem(EventHandlerLocation.Server)
        {
            Enabled = hasPermissionForHistory,
            Name = typeof(OptionItemTypes.Data.History),
            SortOrder = 50,
            Text = PublicationRuleText.Label_History,
            ToolTip = hasPermissionForHistory ? PublicationRuleText.Tooltip_History : PublicationRuleText.Tooltip_HistoryDisabled,
            Group = UserControlText.Group_Show,
            ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PublicationRules_Images_DistributionHistory_svg
        };

        optionsTab.Items.Add(historyRibbonElement);

        // The distribution and test-publication items are appended after the fixed items, into the
        // same tab.
        optionsTab.Items.AddRange(SlicerDependentItems());

        yield return optionsTab;
    }

    /// <summary>
    /// The icon shows the rule's current format only when that format is both permitted and present
    /// in the map; otherwise the first permitted format's icon is used. Example: with permitted
    /// [Excel, Csv] and a current format of Pdf, Pdf is not permitted, so the Excel icon is shown.
    /// </summary>
    private RibbonItem AttachmentsFormatMenu(IReadOnlyCollection<FileFormat> permittedFileFormats)
    {
        var itemicon = (permittedFileFormats.Contains(ResourceInstance.AttachmentFormat) && _fileFormatImages.ContainsKey(ResourceInstance.AttachmentFormat)
            ? _fileFormatImages.Get(ResourceInstance.AttachmentFormat)
            : _fileFormatImages.Get(permittedFileFormats.First()));

        var attachmentsRibbon = new DropDown
        {
            SingleSelect = true,
            Name = typeof(OptionItemTypes.Data.Attachments.FileFormat),
            SortOrder = 20,
            DisplayTargets = OptionDisplayTargets.Ribbon,
            Text = PublicationRuleText.Label_AttachmentFormat,
            ToolTip = PublicationRuleText.Tooltip_AttachmentFormat,
            Group = PublicationRuleText.Label_Attachments,
            ImageContentPath = itemicon
        };

        // Children get sort orders 0, 1, 2 and so on in the order PermittedFileFormats returned
        // them, so the menu keeps that order.
        var sortOrder = 0;

        foreach (var fileFormat in permittedFileFormats)
        {
            attachmentsRibbon.Items.Add(CreateFileFormatOption(fileFormat, sortOrder++));
        }

        return attachmentsRibbon;
    }

    /// <summary>
    /// All children share one Name type, so IdSuffix, the enum name such as "Pdf", is what gives
    /// each one a distinct id. Only the child equal to the rule's current format is checked.
    /// </summary>
    private RibbonItem CreateFileFormatOption(FileFormat fileFormat, int sortOrder)
    {
        return new RibbonItem(EventHandlerLocation.Server)
        {
            Name = typeof(OptionItemTypes.Data.Attachments.FileFormatItem),
            SortOrder = sortOrder,
            DisplayTargets = OptionDisplayTargets.Ribbon,
            Text = fileFormat.GetLocalized(),
            ToolTip = fileFormat.GetLocalizedDescription(),
            ImageContentPath = _fileFormatImages[fileFormat],
            Checked = (ResourceInstance.AttachmentFormat == fileFormat),
            IdSuffix = fileFormat.ToString()
        };
    }

    /// <summary>
    /// A personal or custom folder destination shows the folder icon and Slack shows its logo. Any
    /// other destination, including null, since an "is" test is false for null, falls through to
    /// the email icon.
    /// </summary>
    private RibbonItem CreateDistributionTypeRibbon()
    {
        var itemIcon = (ResourceInstance.Destination is PersonalFolderPublicationDestination or CustomPublicationDestination)
            ? WebCoreContent.Images_Sprited_folder_svg
            : ResourceInstance.Destination is SlackPublicationDestination
                ? PortalContent.Images_SlackLogo_svg
                : PortalContent.Pages_Images_Email_svg;

        RibbonItem distributionTypeRibbon = new DropDown
        {
            SingleSelect = true,
            Name = typeof(OptionItemTypes.Data.Attachments.DistributionType),
            SortOrder = 30,
            DisplayTargets = OptionDisplayTargets.Ribbon,
            Text = PublicationRuleText.Label_DistributionType,
            ToolTip = PublicationRuleText.Tooltip_DistributionType,
            Group = PublicationRuleText.Label_Attachments,
            ImageContentPath = itemIcon
        };

        distributionTypeRibbon.Items.Add(CreateEmailOptionItem());

        // The new UI lists the two folder choices directly. The old UI nests them under a
        // publish-to-portal parent item.
        if (_profile.IsUsingNewUI())
        {
            distributionTypeRibbon.Items.Add(CreatePersonalFolderOptionItem());
            distributionTypeRibbon.Items.Add(CreateCustomOptionItem());
        }
        else
        {
            distributionTypeRibbon.Items.Add(CreatePublishToPortalOptionItem());
        }

        // The Slack choice is added only while its resource switch is enabled.
        if (ResourceSwitch.SlackPublicationRule.Enabled)
        {
            distributionTypeRibbon.Items.Add(CreateSlackOptionItem());
        }

        return distributionTypeRibbon;
    }

    private RibbonItem CreateEmailOptionItem()
    {
        return new RibbonItem(EventHandlerLocation.Server)
        {
            Name = typeof(OptionItemTypes.Data.Attachments.Email),
            SortOrder = 1,
            DisplayTargets = OptionDisplayTargets.Ribbon,
            Text = PublicationRuleText.Label_Email,
            ToolTip = PublicationRuleText.Tooltip_Email,
            ImageContentPath = PortalContent.Pages_Images_Email_svg,
            Checked = (ResourceInstance.Destination is EmailPublicationDestination)
        };
    }

    /// <summary>
    /// In the old UI this parent item has no handler of its own and exists to group the two folder
    /// choices. It is checked when either of them is the active destination, and like them it is
    /// disabled for member publications.
    /// </summary>
    private RibbonItem CreatePublishToPortalOptionItem()
    {
        return new RibbonItem(EventHandlerLocation.None)
        {
            Enabled = !ResourceInstance.IsMemberPublication,
            Name = typeof(OptionItemTypes.Data.Attachments.PublishToPortal),
            SortOrder = 2,
            DisplayTargets = OptionDisplayTargets.Ribbon,
            Text = PublicationRuleText.Label_PublishToPortal,
            ToolTip = PublicationRuleText.Tooltip_PublishToPortal,
            ImageContentPath = WebCoreContent.Images_Sprited_folder_svg,
            Checked = ResourceInstance.Destination is PersonalFolderPublicationDestination or CustomPublicationDestination,
            Items =
            {
                CreatePersonalFolderOptionItem(),
                CreateCustomOptionItem()
            }
        };
    }

    private RibbonItem CreateSlackOptionItem()
    {
        return new RibbonItem(EventHandlerLocation.Server)
        {
            Name = typeof(OptionItemTypes.Data.Attachments.Slack),
            SortOrder = 3,
            DisplayTargets = OptionDisplayTargets.Ribbon,
            Text = PublicationRuleText.Label_PublishToSlack,
            ToolTip = PublicationRuleText.Tooltip_PublishToSlack,
            ImageContentPath = PortalContent.Images_SlackLogo_svg,
            Checked = ResourceInstance.Destination is SlackPublicationDestination
        };
    }

    /// <summary>
    /// This item is disabled for member publications and checked only when the destination is a
    /// personal folder.
    /// </summary>
    private RibbonItem CreatePersonalFolderOptionItem()
    {
        return new RibbonItem(EventHandlerLocation.Server)
        {
            Enabled = !ResourceInstance.IsMemberPublication,
            Name = typeof(OptionItemTypes.Data.Attachments.PersonalFolder),
            SortOrder = 1,
            DisplayTargets = OptionDisplayTargets.Ribbon,
            Text = PublicationRuleText.Label_PersonalFolder,
            ToolTip = PublicationRuleText.Tooltip_PersonalFolder,
            ImageContentPath = WebCoreContent.Images_Sprited_folder_svg,
            Checked = (ResourceInstance.Destination is PersonalFolderPublicationDestination)
        };
    }

    /// <summary>
    /// In picker mode the item is handled on the client, matching the client event mapping;
    /// otherwise it is handled on the server, matching the postback mapping. Choosing it closes the
    /// menu.
    /// </summary>
    private RibbonItem CreateCustomOptionItem()
    {
        return new RibbonItem(_profile.Options.IsUsingResourceExplorerPickerMode() ? EventHandlerLocation.Client : EventHandlerLocation.Server)
        {
            Enabled = !ResourceInstance.IsMemberPublication,
            Name = typeof(OptionItemTypes.Data.Attachments.Custom),
            SortOrder = 2,
            DisplayTargets = OptionDisplayTargets.Ribbon,
            Text = PublicationRuleText.Label_Custom,
            ToolTip = PublicationRuleText.Tooltip_Custom,
            ImageContentPath = WebCoreContent.Images_Sprited_folder_svg,
            Checked = ResourceInstance.Destination is CustomPublicationDestination,
            CloseMenuOnAction = true
        };
    }

    /// <summary>
    /// Distribution type comes first here, and the rest are the test-publication and notification
    /// controls; all of them read the current rule.
    /// </summary>
    public IEnumerable<PelvazoOptionItemBase> SlicerDependentItems()
    {
        yield return CreateDistributionTypeRibbon();

        // Sending a test is possible for a member publication or when the rule has at least one
        // recipient.
        RibbonItem testPublicationButton = new RibbonItem(EventHandlerLocation.Server)
        {
            Name = typeof(OptionItemTypes.Data.SendTestPublication),
            SortOrder = 25,
            Text = PublicationRuleText.Label_SendTestPublication,
            ToolTip = PublicationRuleText.Tooltip_SendTestPublication,
            Group = PublicationRuleText.Group_TestPublication,
            Enabled = ResourceInstance.IsMemberPublication || ResourceInstance.AllRecipients.Any(),
            ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PublicationRules_Images_SendTestPublication_svg
        };

        yield return testPublicationButton;

        // This toggle reflects NotifyOwnerOfDistributionInfo and posts back to
        // NotifyDistributionResults_Action.
        RibbonItem notifyOwnerButton = new ToggleRibbonButton(EventHandlerLocation.Server)
        {
            Name = typeof(OptionItemTypes.Data.NotifyDistributionResults),
            SortOrder = 30,
            Text = PublicationRuleText.Label_NotifyDistributionResults,
            ToolTip = PublicationRuleText.Tooltip_NotifyDistributionResults,
            Group = PublicationRuleText.Group_Events,
            Checked = ResourceInstance.NotifyOwnerOfDistributionInfo,
            ImageContentPath = PortalContent.Controls_UserControls_ResourceControls_PublicationRules_Images_NotifyDistributionResults_svg
        };

        yield return notifyOwnerButton;

        // The spin edit accepts whole numbers from 1 up to the injected slicer limit in steps of
        // 1, and it is enabled only for email member publications. It starts at the rule's
        // NumberTestSlices and shows a text label only in the new UI, with null text otherwise.
        RibbonItem maxSlicerMembers = new SpinEdit(EventHandlerLocation.Server)
        {
            Name = typeof(OptionItemTypes.Data.NumberTestSlices),
            ToolTip = PublicationRuleText.Tooltip_MaxTestPublications,
            Group = PublicationRuleText.Group_TestPublication,
            SortOrder = 26,
            Minimum = 1,
            Maximum = _publicationMaxSlicerMembers.Value,
            Increment = 1,
            IntegerOnly = true,
            Size = OptionItemSize.Small,
            Row = RibbonItemRow.Top,
            Enabled = ResourceInstance.IsEmailMemberPublication,
            NumericValue = ResourceInstance.NumberTestSlices,
            Text = _profile.IsUsingNewUI() ? PublicationRuleText.Label_MaxTestPublications : null
        };

        yield return maxSlicerMembers;
    }
}
