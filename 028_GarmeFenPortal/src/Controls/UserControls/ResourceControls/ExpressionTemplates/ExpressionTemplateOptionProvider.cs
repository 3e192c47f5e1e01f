/*
 * Supplies the option items and client event wiring for the expression template view. GetItems
 * builds one ribbon tab that holds three client-handled buttons in a shared group.
 * GetClientEventMappings ties a named client-side handler to each button's item type, so the types
 * used as item names and in the mappings must stay in step. No postback or controller actions are
 * offered.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates;

using OptionItemTypes;
using OptionItemTypes.Tabs;
using OptionItemTypes.TemplateFunctions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web.UI;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.ExpressionTemplates;
using Pelvazo.Collections;
using Pelvazo.UI.OptionItems;

[Serializable]
public class ExpressionTemplateOptionProvider : ControlOptionProvider<ExpressionTemplateView>
{
    public ExpressionTemplateOptionProvider() {}
    protected ExpressionTemplateOptionProvider(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Yields an empty sequence, so the view has no server postback actions; the three buttons are
    /// handled on the client instead.
    /// </summary>
    protected override IEnumerable<PelvazoOptionItemMapping> GetPostbackActions(ExpressionTemplateView control)
    {
        yield break;
    }

    /// <summary>
    /// Also empty: no controller actions are registered for this view.
    /// </summary>
    protected override IEnumerable<PelvazoOptionItemMapping> GetControllerActions()
    {
        yield break;
    }

    /// <summary>
    /// Keeps the base mappings and adds one per ribbon button, pairing a client handler name with
    /// the same type that GetItems uses as that button's Name.
    /// </summary>
    public override IEnumerable<ClientEventMapping> GetClientEventMappings(Control control)
    {
        return base.GetClientEventMappings(control).Append(
            new ClientEventMapping(
                control,
                "_insertCurrentMemberClick",
                typeof(CurrentMember)),
            new ClientEventMapping(
                control,
                "_insertTimeHierarchyClick",
                typeof(TimeHierarchy)),
            new ClientEventMapping(
                control,
                "_insertHierarchyClick",
                typeof(HierarchyItem))

        );
    }

    protected override IEnumerable<PelvazoOptionItemBase> GetItems()
    {
        // The tab uses EventHandlerLocation.None because it holds the buttons rather than handling
        // an event itself; its Accelerator is "t".
        RibbonItem formTab = new RibbonItem(EventHandlerLocation.None) { Name = typeof(TemplateFunctions), Text = ExpressionTemplateText.Label_TemplateFunctions, Accelerator = "t" };

        // All three buttons carry the same Group label, the opposite-axis reference text.
        RibbonItem currentMemberItem = new RibbonItem(EventHandlerLocation.Client) { Name = typeof(CurrentMember), Text = ExpressionTemplateText.Label_CurrentMember, Group = ExpressionTemplateText.Label_OppositeAxisReference };
        formTab.Items.Add(currentMemberItem);

        RibbonItem timeHierarchy = new RibbonItem(EventHandlerLocation.Client) { Name = typeof(TimeHierarchy), Text = ExpressionTemplateText.Label_TimeHierarchy, Group = ExpressionTemplateText.Label_OppositeAxisReference };
        formTab.Items.Add(timeHierarchy);

        RibbonItem hierarchy = new RibbonItem(EventHandlerLocation.Client) { Name = typeof(HierarchyItem), Text = ExpressionTemplateText.Label_Hierarchy, Group = ExpressionTemplateText.Label_OppositeAxisReference };
        formTab.Items.Add(hierarchy);

        yield return formTab;
    }
}
