/*
 * Supplies the expression templates offered for each kind of inline placeholder.
 * InlineTemplateInformation picks a fixed set for each InlineTemplateType. Each entry comes from
 * one of three small builders, which wrap a template resource id in a ResourceReference and attach
 * one of three things: an image path, an image path plus a tooltip, or a symbol icon with
 * alternative names. UsingQueryDesignPanel switches the set-list and formula palettes between a
 * reduced form and a fuller form.
 */
using System.Collections.Generic;
using System.Linq;
using PortalContent = GarmeFen.Portal.PortalContent;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.QueryPlaceholders;
using Pelvazo.Query.QueryParts;
using Pelvazo.Query;

namespace GarmeFen.Portal.Controls;

public class PlaceholderTemplateInformationFactory
{
    /// <summary>
    /// Defaults to true. It is read when InlineTemplateInformation runs, not when the result is
    /// enumerated, so changing it afterwards does not alter a sequence already returned.
    /// </summary>
    public bool UsingQueryDesignPanel { get; set; } = true;

    /// <summary>
    /// Each call returns newly built instances because every template property is expression-bodied
    /// and constructs a new object on access. A caller can therefore set ToolTip on one result
    /// without affecting later calls.
    /// </summary>
    public IEnumerable<PlaceholderTemplateInformation> InlineTemplateInformation(InlineTemplateType inlineTemplateType)
    {
        switch (inlineTemplateType)
        {
            // With the design panel on, this yields CustomFormula and CustomSet only. With it off,
            // InsertFunction is appended as a third entry.
            case InlineTemplateType.SetList:
                return new[] { CustomFormula, CustomSet }.Concat(UsingQueryDesignPanel ? Enumerable.Empty<PlaceholderTemplateInformation>() : new[] { InsertFunction });
            // Formula and CalculationFormula share the same palette, including its dependence on
            // UsingQueryDesignPanel.
            case InlineTemplateType.Formula:
                return FormulaTemplates;
            case InlineTemplateType.CalculationFormula:
                return FormulaTemplates;
            case InlineTemplateType.KpiActual:
                return new[] { Pin, ConstantPin };
            case InlineTemplateType.KpiOther:
                return new[] { AdditionalNeedle, AdditionalConstantNeedle };
            case InlineTemplateType.KpiAnchor:
                return new[] { ConstantAnchor };
            case InlineTemplateType.KpiTarget:
                return new[] { TargetPin, ConstantTarget, PercentOfPrevious };
            case InlineTemplateType.KpiBoundaries:
                return new[] { Boundaries, PercentBoundaries, MinimumAndMaximumBoundaries };
            case InlineTemplateType.Calculations:
                return new[] { CellCalculation };
            // All ten formatting entries are image-based templates; none of them is built as a
            // symbol.
            case InlineTemplateType.FormattingCalculations:
                return new[] { LessThanFormatting, GreaterThanFormatting, BetweenFormatting, EqualToFormatting, HeatMap, CustomHeatMap, MaximumFormatting, MinimumFormatting, ConditionalFormatting, CurrencyFormatting };
            case InlineTemplateType.CustomSetOnly:
                return new[] { CustomSet };
            case InlineTemplateType.CustomFormulaOnly:
                return new[] { CustomFormula };
            // Any value not listed, including an undefined value cast to the enum, yields an empty
            // sequence rather than throwing.
            default:
                return Enumerable.Empty<PlaceholderTemplateInformation>();
        }
    }

    /// <summary>
    /// With the design panel on, the palette is twelve operators and brackets, all built by Symbol.
    /// With it off, keyword templates such as If, Then, Else, ElseIf, EndIf, And, Or, Xor, Not,
    /// Constant, NestedFormula and Null are mixed in with those same twelve, giving 24 entries. The
    /// keyword entries have neither an image path nor an icon.
    /// </summary>
    private IEnumerable<PlaceholderTemplateInformation> FormulaTemplates =>
        UsingQueryDesignPanel
        ? new[] { Add, Subtract, Multiply, Divide, LessThan, GreaterThan, LessThanOrEqual, GreaterThanOrEqual, Equal, NotEqual, OpenBracket, CloseBracket }
        : new[] { Add, Subtract, If, Constant, Multiply, Divide, Then, And, LessThan, GreaterThan, Else, Or, LessThanOrEqual, GreaterThanOrEqual, ElseIf, Xor, Equal, NotEqual, EndIf, Not, OpenBracket, CloseBracket, NestedFormula, Null };

    /// <summary>
    /// Image-backed templates pair a template resource id with a content path. The path is their
    /// only visual, since TemplateInformation sets no IconName and does not mark them as symbols.
    /// </summary>
    private static PlaceholderTemplateInformation LessThanFormatting => TemplateInformation(
        SystemResources.LessThanFormatting, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_Less_Than_Formatting_png);

    private static PlaceholderTemplateInformation GreaterThanFormatting => TemplateInformation(
        SystemResources.GreaterThanFormatting, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_Greater_Than_Formatting_png);

    private static PlaceholderTemplateInformation BetweenFormatting => TemplateInformation(
        SystemResources.BetweenFormatting, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_Between_Formatting_png);

    private static PlaceholderTemplateInformation EqualToFormatting => TemplateInformation(
        SystemResources.EqualToFormatting, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_Equal_To_Formatting_png);

    private static PlaceholderTemplateInformation HeatMap => TemplateInformation(
        SystemResources.HeatMap, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_Heat_Map_png);

    private static PlaceholderTemplateInformation CustomHeatMap => TemplateInformation(
        SystemResources.CustomHeatMap, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_Custom_Heat_Map_png);

    private static PlaceholderTemplateInformation MaximumFormatting => TemplateInformation(
        SystemResources.FormatMaximum, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_Format_Maximum_png);

    private static PlaceholderTemplateInformation MinimumFormatting => TemplateInformation(
        SystemResources.FormatMinimum, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_Format_Minimum_png);

    private static PlaceholderTemplateInformation ConditionalFormatting => TemplateInformation(
        SystemResources.ConditionalFormatting, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_Conditional_Formatting_png);

    private static PlaceholderTemplateInformation CurrencyFormatting => TemplateInformation(
        SystemResources.CurrencyFormatting, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_CurrencyFormatting_svg);

    /// <summary>
    /// Uses the BasicCalculation template id and is offered only in the Calculations case.
    /// </summary>
    private static PlaceholderTemplateInformation CellCalculation => TemplateInformation(
        SystemResources.BasicCalculation, PortalContent.Controls_UserControls_ResourceControls_CellSets_Images_CellCalculations_svg);

    private static PlaceholderTemplateInformation MinimumAndMaximumBoundaries => TemplateInformation(
        SystemResources.MinimumAndMaximum, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_boundary_png);

    private static PlaceholderTemplateInformation PercentBoundaries => TemplateInformation(
        SystemResources.PercentOfValueBoundaries, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_boudaries_percent_png);

    private static PlaceholderTemplateInformation Boundaries => TemplateInformation(
        SystemResources.Boundaries, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_boundaries_png);

    private static PlaceholderTemplateInformation PercentOfPrevious => TemplateInformation(
        SystemResources.PercentOfPrevious, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_target_percent_png);

    /// <summary>
    /// ConstantTarget, ConstantAnchor and AdditionalConstantNeedle reuse the ConstantPin template
    /// id, and TargetPin and AdditionalNeedle reuse the Pin id. They differ from ConstantPin and
    /// Pin only by icon and by the tooltip passed to the three-argument overload, so the resource
    /// reference alone cannot tell them apart.
    /// </summary>
    private static PlaceholderTemplateInformation ConstantTarget => TemplateInformation(
        SystemResources.ConstantPin,
        PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_target_constant_png,
        GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.KpiText.ToolTip_AddConstantTarget);

    private static PlaceholderTemplateInformation TargetPin => TemplateInformation(
        SystemResources.Pin,
        PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_target_png,
        GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.KpiText.ToolTip_AddTarget);

    /// <summary>
    /// Symbol entries carry an icon name instead of an image path and are flagged IsSymbol. When no
    /// alternative names are passed, the params array is empty. Multiply, for example, lists "*"
    /// and "x" as alternative names, and NotEqual lists "!=" and "&lt;&gt;".
    /// </summary>
    private static PlaceholderTemplateInformation Add => Symbol(SystemResources.Add,
        Pelvazo.Web.Core.IconNames.Plus);
    private static PlaceholderTemplateInformation Subtract => Symbol(SystemResources.Subtract,
        Pelvazo.Web.Core.IconNames.Minus);
    /// <summary>
    /// Keyword templates such as If go through the two-argument TemplateInformation with a null
    /// image path, so they carry neither an image nor an icon and only their resource id identifies
    /// them.
    /// </summary>
    private static PlaceholderTemplateInformation If => TemplateInformation(SystemResources.If, null);
    private static PlaceholderTemplateInformation Constant => TemplateInformation(SystemResources.Constant, null);
    private static PlaceholderTemplateInformation Multiply => Symbol(SystemResources.Multiply,
        Pelvazo.Web.Core.IconNames.Multiply, alternativeNames: ["*", "x"]);
    private static PlaceholderTemplateInformation Divide => Symbol(SystemResources.Divide,
        Pelvazo.Web.Core.IconNames.Divide);
    private static PlaceholderTemplateInformation Then => TemplateInformation(SystemResources.Then, null);
    private static PlaceholderTemplateInformation And => TemplateInformation(SystemResources.And, null);
    private static PlaceholderTemplateInformation LessThan => Symbol(SystemResources.LessThan,
        Pelvazo.Web.Core.IconNames.LessThan);
    private static PlaceholderTemplateInformation GreaterThan => Symbol(SystemResources.GreaterThan,
        Pelvazo.Web.Core.IconNames.GreaterThan);
    private static PlaceholderTemplateInformation Else => TemplateInformation(SystemResources.Else, null);
    private static PlaceholderTemplateInformation Or => TemplateInformation(SystemResources.Or, null);
    private static PlaceholderTemplateInformation LessThanOrEqual => Symbol(SystemResources.LessThanEquals,
        Pelvazo.Web.Core.IconNames.LessThanOrEqual, alternativeNames: ["<="]);
    private static PlaceholderTemplateInformation GreaterThanOrEqual => Symbol(SystemResources.GreaterThanEquals,
        Pelvazo.Web.Core.IconNames.GreaterThanOrEqual, alternativeNames: [">="]);
    private static PlaceholderTemplateInformation ElseIf => TemplateInformation(SystemResources.ElseIf, null);
    private static PlaceholderTemplateInformation Xor => TemplateInformation(SystemResources.Xor, null);
    private static PlaceholderTemplateInformation Equal => Symbol(SystemResources.Equal,
        Pelvazo.Web.Core.IconNames.Equal);
    private static PlaceholderTemplateInformation NotEqual => Symbol(SystemResources.NotEqual,
        Pelvazo.Web.Core.IconNames.NotEqual, alternativeNames: ["!=", "<>"]);
    private static PlaceholderTemplateInformation EndIf => TemplateInformation(SystemResources.EndIf, null);
    private static PlaceholderTemplateInformation Not => TemplateInformation(SystemResources.Not, null);
    private static PlaceholderTemplateInformation OpenBracket => Symbol(SystemResources.OpenBracket,
        Pelvazo.Web.Core.IconNames.OpenParen);
    private static PlaceholderTemplateInformation CloseBracket => Symbol(SystemResources.CloseBracket,
        Pelvazo.Web.Core.IconNames.CloseParen);
    private static PlaceholderTemplateInformation NestedFormula => TemplateInformation(SystemResources.NestedFormula, null);
    private static PlaceholderTemplateInformation Null => TemplateInformation(SystemResources.Null, null);

    /// <summary>
    /// ConstantPin and Pin back the KpiActual case, and their template ids are shared with the
    /// target, anchor and needle variants.
    /// </summary>
    private static PlaceholderTemplateInformation ConstantPin => TemplateInformation(
        SystemResources.ConstantPin, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_needle_constant_png);

    private static PlaceholderTemplateInformation Pin => TemplateInformation(
        SystemResources.Pin, PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_needle_png);

    /// <summary>
    /// Offered only in the SetList case, and only when the design panel is off.
    /// </summary>
    private static PlaceholderTemplateInformation InsertFunction => TemplateInformation(
        SystemResources.InsertFunction, PortalContent.Controls_UserControls_ResourceControls_ExpressionTemplates_IconExpressionTemplate_svg);

    private static PlaceholderTemplateInformation CustomSet => TemplateInformation(
        SystemResources.CustomSet, PortalContent.Controls_UserControls_ResourceControls_NamedSets_IconNamedSet_svg);

    private static PlaceholderTemplateInformation CustomFormula => TemplateInformation(
        SystemResources.CustomFormula, PortalContent.Controls_TreeViews_DimensionTrees_Images_PelvazoCalculatedMember_svg);

    private static PlaceholderTemplateInformation ConstantAnchor => TemplateInformation(
        SystemResources.ConstantPin,
        PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_anchor_constant_png,
        GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.KpiText.ToolTip_AddConstantAnchor);

    private static PlaceholderTemplateInformation AdditionalConstantNeedle => TemplateInformation(
        SystemResources.ConstantPin,
        PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_additionalneedle_constant_png,
        GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.KpiText.ToolTip_AddConstantOtherPin);

    private static PlaceholderTemplateInformation AdditionalNeedle => TemplateInformation(
        SystemResources.Pin,
        PortalContent.Controls_QueryDesigners_QueryPlaceholders_Images_TemplateIcons_kpi_additionalneedle_png,
        GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.KpiText.ToolTip_AddOtherPin);

    /// <summary>
    /// Builds the plain template first, then sets ToolTip on that new object. The two-argument
    /// overload never sets a tooltip, so entries built without this overload keep whatever default
    /// PlaceholderTemplateInformation has.
    /// </summary>
    private static PlaceholderTemplateInformation TemplateInformation(System.Guid templateResourceId, Pelvazo.Web.Core.ContentPath imagePath, string tooltip)
    {
        var result = TemplateInformation(templateResourceId, imagePath);
        result.ToolTip = tooltip;
        return result;
    }

    /// <summary>
    /// Wraps the id in a ResourceReference&lt;ExpressionTemplate&gt; with a null second argument,
    /// and passes the image path through unchanged, even when it is null as it is for the keyword
    /// templates.
    /// </summary>
    private static PlaceholderTemplateInformation TemplateInformation(System.Guid templateResourceId, Pelvazo.Web.Core.ContentPath imagePath)
    {
        var resourceReference = new ResourceReference<ExpressionTemplate>(templateResourceId, null);
        return new PlaceholderTemplateInformation(resourceReference, imagePath);
    }

    /// <summary>
    /// Builds the same ResourceReference as TemplateInformation but passes no image path. It then
    /// sets the icon, marks the entry as a symbol and copies the params array into a new list, so
    /// calls without alternative names, such as Add, get an empty list.
    /// </summary>
    private static PlaceholderTemplateInformation Symbol(System.Guid templateResourceId, Pelvazo.Web.Core.IconName icon, params string[] alternativeNames)
    {
        var resourceReference = new ResourceReference<ExpressionTemplate>(templateResourceId, null);
        return new PlaceholderTemplateInformation(resourceReference, null)
        {
            IconName = icon,
            IsSymbol = true,
            AlternativeNames = alternativeNames.ToList()
        };
    }
}
