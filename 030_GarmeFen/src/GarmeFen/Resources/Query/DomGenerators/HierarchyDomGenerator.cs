using System.Linq;
using Pelvazo.Mdx;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query.QueryParts;
using Tuple = Pelvazo.Mdx.MdxClass.Tuple;
using Pelvazo.Mdx.Parser;
using Pelvazo.Olap.Query;

namespace GarmeFen.Resources.Query.DomGenerators
{
    internal class HierarchyDomGenerator
    {
        public HierarchyDomGenerator (DomGenerator domGenerator)
        {
            DomGenerator = domGenerator;
        }

        protected DomGenerator DomGenerator { get; }

        /// <summary>
        /// This method determines the type of hierarchy input
        /// for the actual Mdx retrival (unique name string, 
        /// hierarchy type ...).
        /// </summary>
        /// <returns>
        /// The mdx hierarchy dom gotten from the unique name 
        /// of the hierarchy.
        /// </returns>
        public static IMdxObject GetMdxForMatchingInputType (Hierarchy hierarchy)
        {
            var parser = new UniqueNameParser ();
            return parser.Parse (hierarchy.UniqueName);
        }

        /// <summary>
        /// Gets the real tuple level mdx dom
        /// </summary>
        public virtual IMdxObject GetMdx (Hierarchy hierarchy)
        {            
            IMdxObject hierarchyMdx = GetMdxForMatchingInputType (hierarchy);
            // When the lowest-order template already turns the hierarchy into a member, the bare
            // hierarchy is passed through; otherwise it is expanded to its members set first.
            if (!FirstReferenceTemplateIsHierarchyToMember (hierarchy)) {
                hierarchyMdx = new MdxFunction (FunctionName.Members)
                    .PrefixMember (new Tuple ().Member (hierarchyMdx));
            }
            // Templates are applied after the members expansion, so they wrap the set rather than
            // the bare hierarchy.
            return (DomGenerator.WrapInReferenceTemplates (hierarchyMdx, hierarchy));
        }

        private static bool FirstReferenceTemplateIsHierarchyToMember (Hierarchy hierarchy)
        {
            // With no template instances the hierarchy is always expanded to members.
            if (hierarchy.TemplateInstances.Any()) {
                // Only the template with the smallest ReferenceOrder counts, because it is applied
                // to the hierarchy first.
                return (hierarchy.TemplateInstances.OrderBy (t => t.TemplateInstance.ReferenceOrder)
                    .First () is MemberTemplateInstance);
            }
            return false;
        }
    }
}
