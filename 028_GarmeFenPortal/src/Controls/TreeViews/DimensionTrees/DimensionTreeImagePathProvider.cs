/*
 * Maps each dimension-tree node kind to the SVG icon path that the tree shows for it. The single
 * ImagePath method switches on the DimensionTreeImage value. Some cases read a PortalContent
 * constant directly, and others go through static properties that return the same kind of
 * constant. The public static properties also give other code the icon paths without an instance.
 * No state is kept: every call and every property read just returns a PortalContent value.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.TreeViews.DimensionTrees
{
    /// <summary>
    /// Autofac registers the class as a single shared instance, resolved through
    /// IDimensionTreeImagePathProvider; this is safe because the class holds no fields.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IDimensionTreeImagePathProvider) })]
    public class DimensionTreeImagePathProvider : IDimensionTreeImagePathProvider
    {

        // Returns the icon for one node kind by a flat switch with no fallthrough. Several kinds
        // can map to the same icon: CalculatedMeasure and CalculatedMember both return
        // CalculatedMemberImagePath. An enum value with no case, such as an integer cast outside
        // the named members, returns null.
        public ContentPath ImagePath(DimensionTreeImage dimensionTreeImage)
        {
            // Starts as null so that any value the switch does not match falls through to the
            // return as null instead of raising an error.
            ContentPath contentPath = null;
            switch (dimensionTreeImage)
            {
                // Icons without a named property come straight from PortalContent; the rest go
                // through the properties below, which return PortalContent values the same way.
                case DimensionTreeImage.Cube:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Cube_svg;
                    break;
                case DimensionTreeImage.Dimension:
                    contentPath = DimensionImagePath;
                    break;
                case DimensionTreeImage.Hierarchy:
                    contentPath = HierarchyImagePath;
                    break;
                case DimensionTreeImage.Attribute:
                    contentPath = AttributeImagePath;
                    break;
                case DimensionTreeImage.Member:
                    contentPath = MemberImagePath;
                    break;
                case DimensionTreeImage.Level0:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Level0_svg;
                    break;
                case DimensionTreeImage.Level1:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Level1_svg;
                    break;
                case DimensionTreeImage.Level2:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Level2_svg;
                    break;
                case DimensionTreeImage.Level3:
                    // Level3 alone among the level icons goes through a property, Level3ImagePath.
                    // The value it returns is still the Level3 SVG constant, so it behaves like
                    // the other levels.
                    contentPath = Level3ImagePath;
                    break;
                case DimensionTreeImage.Level4:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Level4_svg;
                    break;
                case DimensionTreeImage.Level5:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Level5_svg;
                    break;
                case DimensionTreeImage.Level6:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Level6_svg;
                    break;
                case DimensionTreeImage.MeasureFolder:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_MeasureFolder_svg;
                    break;
                case DimensionTreeImage.MeasureGroup:
                    contentPath = MeasureGroupImagePath;
                    break;
                case DimensionTreeImage.MeasureDimension:
                    contentPath = MeasureDimensionImagePath;
                    break;
                case DimensionTreeImage.Measure:
                    contentPath = MeasureImagePath;
                    break;
                case DimensionTreeImage.HierarchyFolder:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_HierarchyFolder_svg;
                    break;
                case DimensionTreeImage.NamedSetFolder:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_NamedSetFolder_svg;
                    break;
                // A calculated measure is drawn with the calculated-member icon, the same one as
                // the CalculatedMember case below.
                case DimensionTreeImage.CalculatedMeasure:
                    contentPath = CalculatedMemberImagePath;
                    break;
                // The Pelvazo-specific calculated measure and member also share one icon, kept
                // apart from the standard calculated icon.
                case DimensionTreeImage.PelvazoCalculatedMeasure:
                    contentPath = PelvazoCalculatedMemberImagePath;
                    break;
                case DimensionTreeImage.CalculatedMember:
                    contentPath = CalculatedMemberImagePath;
                    break;
                case DimensionTreeImage.PelvazoCalculatedMember:
                    contentPath = PelvazoCalculatedMemberImagePath;
                    break;
                // Standard and Pelvazo named sets return separate icons, in the same way the
                // calculated items are split.
                case DimensionTreeImage.NamedSet:
                    contentPath = NamedSetImagePath;
                    break;
                case DimensionTreeImage.PelvazoNamedSet:
                    contentPath = PelvazoNamedSetImagePath;
                    break;
                case DimensionTreeImage.MemberSearch:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_MemberSearch_svg;
                    break;
                case DimensionTreeImage.Folder:
                    contentPath = PortalContent.Controls_TreeViews_DimensionTrees_Images_Folder_svg;
                    break;
                case DimensionTreeImage.FunctionFolder:
                    contentPath = FunctionFolderImagePath;
                    break;
                // MemberProperty has its own icon, which is also exposed as
                // MemberPropertyImagePath.
                case DimensionTreeImage.MemberProperty:
                    contentPath = MemberPropertyImagePath;
                    break;
            }

            // Callers get null for unmatched kinds and must handle it before using the path.
            return contentPath;
        }

        // Each property below is a plain read of a PortalContent constant. Being static, it can be
        // read without resolving the provider.
        public static ContentPath Level3ImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_Level3_svg; }
        }

        public static ContentPath FunctionFolderImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_FunctionFolder_svg; }
        }
        public static ContentPath MemberPropertyImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_MemberProperty_svg; }
        }
        public static ContentPath MeasureGroupImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_MeasureGroup_svg; }
        }
        public static ContentPath MemberImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_Member_svg; }
        }
        // MemberReferenceImagePath and TupleImagePath are not reached through ImagePath, because
        // no DimensionTreeImage case maps to them. They are only available as static properties.
        public static ContentPath MemberReferenceImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_MemberReference_svg; }
        }

        public static ContentPath TupleImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_Tuple_svg; }
        }

        // Private, so it can only be read from inside this class, through ImagePath.
        private static ContentPath NamedSetImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_NamedSet_svg; }
        }

        public static ContentPath PelvazoNamedSetImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_PelvazoNamedSet_svg; }
        }

        // Private, like NamedSetImagePath. It backs both the CalculatedMeasure and
        // CalculatedMember cases.
        private static ContentPath CalculatedMemberImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_CalculatedMember_svg; }
        }

        public static ContentPath PelvazoCalculatedMemberImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_PelvazoCalculatedMember_svg; }
        }

        public static ContentPath DimensionImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_Dimension_svg; }
        }

        public static ContentPath HierarchyImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_Hierarchy_svg; }
        }

        public static ContentPath AttributeImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_Attributes_svg; }
        }

        public static ContentPath MeasureImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_Measure_svg; }
        }

        // Private; reached only through the MeasureDimension case.
        private static ContentPath MeasureDimensionImagePath
        {
            get { return PortalContent.Controls_TreeViews_DimensionTrees_Images_MeasureDimension_svg; }
        }
    }
}
