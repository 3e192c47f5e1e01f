/*
 * Exposes two Copilot tools that return the stored design of an Olap calculated member or named
 * set. Each tool takes a resource identifier, resolves it through the shared resolver to the
 * matching resource object, and converts that object into the serialization model that the tool
 * returns. Each tool's caption resolves the same identifier to a display name. The Tools property
 * builds fresh tool instances on every read.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Resources.Olap.SerializationModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;
using Pelvazo.Web.Core.Copilot;

namespace GarmeFen.Portal.Copilot
{
    /// <summary>
    /// Provides design-retrieval tools for Olap resources in the Copilot toolset.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICopilotToolSource) })]
    public class OlapResourceTools : ICopilotToolSource
    {
        // Shared by the tool methods and their captions, so a caption and its tool resolve the
        // same identifier through one resolver.
        ICopilotResourceResolver resourceResolver;

        /// <summary>
        /// Initializes a new instance of the <see cref="OlapResourceTools"/> class.
        /// </summary>
        /// <param name="resourceResolver">Resolves portal resource identifiers for copilot tools.</param>
        public OlapResourceTools(ICopilotResourceResolver resourceResolver)
        {
            this.resourceResolver = resourceResolver;
        }

        /// <inheritdoc/>
        public CopilotTool[] Tools => [GetCalculatedMemberDesignTool, GetNamedSetDesignTool];

        // The caption reads the argument named "calculatedMember", the same name as the identifier
        // parameter of GetCalculatedMemberDesign.
        CopilotTool GetCalculatedMemberDesignTool =>
            new(GetCalculatedMemberDesign)
            {
                Caption = (call, context) => CopilotText.Tool_GetCalculatedMemberDesign.FormatWith(resourceResolver.ResolveName(context, call.Argument<ResourceIdentifier>("calculatedMember"), nameof(GetCalculatedMemberDesign)))
            };

        GarmeFen.Resources.Olap.SerializationModel.CalculatedMember GetCalculatedMemberDesign(CopilotContext context, ResourceIdentifier calculatedMember)
        {
            // The resolve is typed, so the identifier is looked up as a calculated member before
            // conversion.
            PelvazoCalculatedMember resolved = resourceResolver.Resolve<PelvazoCalculatedMember>(context, calculatedMember);
            return CalculatedMemberConverter.ToSerializedCalculatedMember(resolved);
        }

        // As with the calculated member tool, the caption's "namedSet" argument matches the
        // parameter name of GetNamedSetDesign.
        CopilotTool GetNamedSetDesignTool =>
            new(GetNamedSetDesign)
            {
                Caption = (call, context) => CopilotText.Tool_GetNamedSetDesign.FormatWith(resourceResolver.ResolveName(context, call.Argument<ResourceIdentifier>("namedSet"), nameof(GetNamedSetDesign)))
            };

        GarmeFen.Resources.Olap.SerializationModel.NamedSet GetNamedSetDesign(CopilotContext context, ResourceIdentifier namedSet)
        {
            // The identifier is resolved as a named set and then converted to its serialized form.
            PelvazoNamedSet resolved = resourceResolver.Resolve<PelvazoNamedSet>(context, namedSet);
            return NamedSetConverter.ToSerializedNamedSet(resolved);
        }
    }
}
