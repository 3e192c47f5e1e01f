/*
 * Builds an MDX deployment script of CREATE SET and CREATE MEMBER statements rather than
 * query-scoped declarations. ExpressionList is redirected to DomScript, so expressions the base
 * generator emits land in the script. Each declared name is prefixed with CurrentCube. Calculated
 * members are named from an explicit deployment name or from their parent hierarchy, and named
 * sets from the set marker and resource name. Both get display folder, caption, measure group and
 * solve order properties as applicable.
 */
using GarmeFen.Core;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Olap.Query;
using Pelvazo.Query.QueryParts;
using PelvazoNamedSet = Pelvazo.Query.QueryParts.PelvazoNamedSet;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query;
using Pelvazo.Text;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using GarmeFen.Core.Resources;
using Member = Pelvazo.Mdx.MdxClass.Member;

#nullable enable

namespace GarmeFen.Resources.Query.Deployment
{
    public class ScriptDomGenerator : DomGenerator
    {
        /// <summary>
        /// First element of every declared set or member name, added by PrependCurrentCubeToName.
        /// </summary>
        private const string CurrentCube = "CurrentCube";

        /// <summary>
        /// One shared stateless visitor answering whether a query part uses a set template; its
        /// result picks the DYNAMIC attribute for named sets.
        /// </summary>
        private static readonly IQueryPartVisitor<bool> QueryPartUsesSetTemplate = new QueryPartUsesSetTemplate();

        public ScriptStatementList DomScript { get; }

        protected override Collection<IMdxObject> ExpressionList => DomScript.ExpressionList;

        /// <summary>
        /// The base gets a fresh AnalysisQuery; DomScript is created before NewDomGeneratorScope
        /// runs, so ExpressionList already has a list to return.
        /// </summary>
        public ScriptDomGenerator(ICubeDefinition cubeDef, ICubeConnectionInfo connection)
            : base(cubeDef, new AnalysisQuery(), connection)
        {
            DomScript = new ScriptStatementList();
            NewDomGeneratorScope();
        }

        /// <summary>
        /// The short overloads declare hidden, non-dynamic objects: sets get HIDDEN, and members
        /// get VISIBLE set to false.
        /// </summary>
        internal override void AddToDeclarationExpressions(ExpressionType type, Member objectName, IMdxObject expression)
        {
            AddToDeclarationExpressions(type, objectName, expression, null, false, false);
        }

        internal override void AddToDeclarationExpressions(ExpressionType type, Member objectName, IMdxObject expression, List propertyList)
        {
            AddToDeclarationExpressions(type, objectName, expression, propertyList, false, false);
        }

        private static Member PrependCurrentCubeToName(Member objectName)
        {
            // Example: a name with elements [Measures] and [X] becomes CurrentCube, [Measures],
            // [X]; the original name is not changed.
            return new Member(new MemberElement(CurrentCube).ToEnumerable().Concat(objectName.ExpressionList).ToList());
        }

        private void AddToDeclarationExpressions(
            ExpressionType type,
            Member objectName,
            IMdxObject expression,
            List? propertyList,
            bool visible,
            bool dynamic)
        {
            IMdxObject? declaration = null;

            // Only Set and Member produce a statement; any other ExpressionType leaves declaration
            // null and nothing is added to the script.
            if (type == ExpressionType.Set)
            {
                var attributeList = new AttributeList();
                if (!visible)
                {
                    attributeList.AddExpression(new MdxString("HIDDEN"));
                }

                // DYNAMIC makes the set re-evaluate in the query's context instead of once per
                // session; PelvazoNamedSet asks for it when the set uses a set template.
                if (dynamic)
                {
                    attributeList.AddExpression(new MdxString("DYNAMIC"));
                }

                declaration = new CreateSetStatement(
                    PrependCurrentCubeToName(objectName),
                    expression,
                    attributeList,
                    propertyList);
            }
            else if (type == ExpressionType.Member)
            {
                // The caller's property list is modified in place when given; a new one is made
                // only for null.
                if (propertyList == null)
                {
                    propertyList = new List();
                }

                if (!visible)
                {
                    // false.ToString() gives "False", so hidden members carry VISIBLE = "False".
                    propertyList.AddExpression(new MdxProperty("VISIBLE", new MdxString(false.ToString())));
                }

                declaration =
                    new CreateMemberStatement(
                        PrependCurrentCubeToName(objectName),
                        expression,
                        null,
                        propertyList);
            }

            if (declaration != null)
            {
                DomScript.AddExpression(declaration);
            }
        }

        /// <summary>
        /// Script declarations get no culture-specific properties, unlike the base behaviour this
        /// overrides.
        /// </summary>
        protected override void AddCultureToProperties(List propertyList, CultureInfo culture)
        {
            // do nothing
        }

        protected override bool InlineMemberSet()
        {
            return true;
        }

        /// <summary>
        /// Always reports a matching time context, whatever query part is passed.
        /// </summary>
        internal override bool MatchingTimeContextProvided(IQueryPart queryPart)
        {
            return true;
        }

        /// <summary>
        /// Returns only the unique name; the CREATE MEMBER statement is added to DomScript as a
        /// side effect of BuildPelvazoCalculatedMemberExpression.
        /// </summary>
        public override IMdxObject PelvazoCalculatedMember(PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance)
        {
            Member uniqueName = UniqueNameForCalcMember(
                pelvazoCalculatedMemberInstance.CalculatedMemberResource.ResourceForWrite,
                Connection);
            // Properties are built before the expression so they can be passed into
            // BuildPelvazoCalculatedMemberExpression with the name.
            List propertyList = CreatePropertiesForCalculatedMember(pelvazoCalculatedMemberInstance);

            BuildPelvazoCalculatedMemberExpression(uniqueName, pelvazoCalculatedMemberInstance, propertyList);

            return uniqueName;
        }

        protected override void AddCalcMemberToDeclarationExpressions(
            PelvazoCalculatedMemberInstance instance,
            Member uniqueName,
            IMdxObject expression,
            List propertyList)
        {
            // Calculated members are declared visible and non-dynamic, so no VISIBLE property is
            // appended to their list.
            AddToDeclarationExpressions(
                ExpressionType.Member,
                uniqueName,
                expression,
                propertyList,
                visible: true,
                dynamic: false);
        }

        private static List CreatePropertiesForCalculatedMember(
            PelvazoCalculatedMemberInstance pelvazoCalculatedMemberInstance)
        {
            // Properties are added in a fixed order: DISPLAY_FOLDER, then ASSOCIATED_MEASURE_GROUP
            // if there is a measure group, then solve order.
            var propertyList = new List();
            var calculatedMember = pelvazoCalculatedMemberInstance.CalculatedMemberResource.ResourceForWrite;
            AddDisplayFolderProperty(propertyList, calculatedMember.DisplayFolder.DefaultCultureValue);
            AddMeasureGroupProperty(propertyList, calculatedMember);
            AddSolveOrderProperty(propertyList, calculatedMember);
            return propertyList;
        }

        private static void AddMeasureGroupProperty(List propertyList, PelvazoCalculatedMember calculatedMember)
        {
            if (calculatedMember.MeasureGroup != null)
            {
                propertyList.AddExpression(
                    new MdxProperty(
                        "ASSOCIATED_MEASURE_GROUP",
                        DomGeneratorHelper.AsQuotedExpression(calculatedMember.MeasureGroup.MeasureGroupName)));
            }
        }

        private static void AddSolveOrderProperty(List propertyList, PelvazoCalculatedMember calculatedMember)
        {
            // With the switch on, a null ResultingCalculationOrder becomes 3000 and any set value,
            // even 0, is kept. With it off, a CalculationOrder of 0 becomes 3000 and 5 stays 5.
            var solveOrder = CoreSwitch.CalculatedMemberCalculationOrderFromSingleNumeric.Enabled
                ? calculatedMember.ResultingCalculationOrder ?? 3000U
                : calculatedMember.CalculationOrder == 0
                    ? 3000U
                    : calculatedMember.CalculationOrder;
            AddSolveOrderToProperties(propertyList, solveOrder);
        }

        public static Member UniqueNameForCalcMember(
            PelvazoCalculatedMember pelvazoCalculatedMember,
            ICubeConnectionInfo cubeConnectionInfo)
        {
            // In both branches a non-empty UniqueNameForDeployment wins and is parsed as given;
            // the branches differ only in how a default name is built.
            if (CoreSwitch.MeasureGroupInDeployedCalcName.Enabled)
            {
                if (pelvazoCalculatedMember.UniqueNameForDeployment.IsNotEmpty())
                {
                    return new Query.DomGenerators.UniqueNameParser().Parse(pelvazoCalculatedMember.UniqueNameForDeployment);   
                }
                
                var parentUniqueName = ParentUniqueName(pelvazoCalculatedMember, cubeConnectionInfo);
                // Example: parent "[Measures]", measure group "Sales", name "Margin" gives
                // [Measures] then "<marker>:Sales:Margin". Any other parent, or no measure group,
                // gives parent then "<marker>:Margin".
                return parentUniqueName == "[Measures]"
                    && pelvazoCalculatedMember.MeasureGroup != null
                    ? new Member()
                    .Dimension(parentUniqueName)
                    .Dimension(
                        $"{QueryConstants.PelvazoMemberMarker}:{pelvazoCalculatedMember.MeasureGroup.MeasureGroupName}:{((Resource)pelvazoCalculatedMember).Name.DefaultCultureValue}")
                    : new Member()
                    .Dimension(parentUniqueName)
                    .Dimension($"{QueryConstants.PelvazoMemberMarker}:{((Resource)pelvazoCalculatedMember).Name.DefaultCultureValue}");
            }

            // With the switch off, the marker and the name go to Dimension as separate arguments
            // instead of one colon-joined string.
            return pelvazoCalculatedMember.UniqueNameForDeployment.IsNotEmpty()
                ? new Query.DomGenerators.UniqueNameParser().Parse(pelvazoCalculatedMember.UniqueNameForDeployment)
                : new Member()
                .Dimension(ParentUniqueName(pelvazoCalculatedMember, cubeConnectionInfo))
                .Dimension(QueryConstants.PelvazoMemberMarker, ((Resource)pelvazoCalculatedMember).Name.DefaultCultureValue);
        }

        private static string ParentUniqueName(
            PelvazoCalculatedMember pelvazoCalculatedMember,
            ICubeConnectionInfo cubeConnectionInfo)
        {
            // A parent declared as a member or as the measures hierarchy supplies its own unique
            // name. Otherwise a new AMO data manager is made from the connection on each call to
            // look up the hierarchy's parent member.
            return ParentIsDeclaredAsMemberOrMeasuresHierarchy(pelvazoCalculatedMember)
                ? ((IHasAUniqueName)pelvazoCalculatedMember.ParentSetComponent.Value).UniqueName
                : AmoDataManagerFactory.CreateAmoDataManager(cubeConnectionInfo)
                .GetParentMemberForHierarchy(GetCalculatedMemberParentHierarchy(pelvazoCalculatedMember));
        }

        private static bool ParentIsDeclaredAsMemberOrMeasuresHierarchy(PelvazoCalculatedMember pelvazoCalculatedMember)
        {
            // The parent component must be present and hold a value. A value that is not a Member
            // is cast to IHasAUniqueName, and only its unique name "[Measures]" counts.
            return pelvazoCalculatedMember.ParentSetComponent is { HasValue: true }
                   && (pelvazoCalculatedMember.ParentSetComponent.Value is Pelvazo.Query.QueryParts.Member
                       || ((IHasAUniqueName)pelvazoCalculatedMember.ParentSetComponent.Value).UniqueName == "[Measures]");
        }

        public override IMdxObject PelvazoNamedSet(PelvazoNamedSetInstance pelvazoNamedSetInstance)
        {
            var setName = UniqueNameForNamedSet(pelvazoNamedSetInstance.NamedSetResource);
            // The template check decides whether the set is declared DYNAMIC; named sets are
            // always declared visible.
            var usesTemplate = pelvazoNamedSetInstance
                .Accept(QueryPartUsesSetTemplate);
            // base.PelvazoNamedSet builds the set expression, which becomes the body of the CREATE
            // SET statement; only the name is returned to the caller.
            AddToDeclarationExpressions(
                ExpressionType.Set,
                setName,
                base.PelvazoNamedSet(pelvazoNamedSetInstance),
                CreatePropertiesNamedSet(pelvazoNamedSetInstance),
                true,
                usesTemplate);
            return setName;
        }

        public static Member UniqueNameForNamedSet(PelvazoNamedSet namedSet)
        {
            // Named-set names have a single element, "<set marker>:<name>", with no parent
            // hierarchy, unlike calculated members.
            return new Member().Dimension($"{PelvazoSetMarker}:{((Resource)namedSet).Name.DefaultCultureValue}");
        }

        private List CreatePropertiesNamedSet(PelvazoNamedSetInstance pelvazoNamedSetInstance)
        {
            List propertyList = new List();
            // Name may be null, in which case null is passed on as the caption.
            AddCaptionToProperties(propertyList, pelvazoNamedSetInstance.NamedSetResource.Name?.Value);
            AddDisplayFolderProperty(propertyList, pelvazoNamedSetInstance.DisplayFolder);
            return propertyList;
        }

        private static void AddDisplayFolderProperty(List propertyList, string displayFolder)
        {
            // Single quotes are doubled before quoting, so a folder "Sales 'Q1'" becomes "Sales
            // ''Q1''" inside the quoted expression.
            propertyList.AddExpression(
                new MdxProperty(
                    "DISPLAY_FOLDER",
                    DomGeneratorHelper.AsQuotedExpression(displayFolder.EscapeByDoubling("'"))));
        }

        public override MdxDateTimeParameterPopulator DateTimeParameterPopulator
        {
            get
            {
                // Each read builds a new script-specific populator with its own AMO data manager,
                // date provider and key format provider.
                return new ScriptDateTimeParameterPopulator(
                    GetCurrentQueryDateProvider(),
                    new DateDimensionKeyFormatProvider(this.CubeConfiguration),
                    AmoDataManagerFactory.CreateAmoDataManager(Connection),
                    CubeDef.StorageEngine);
            }
        }

        public override CurrentPeriodMdxReplacer CurrentPeriodMdxReplacer
        {
            // Like DateTimeParameterPopulator, each read creates a new script-specific replacer
            // and AMO data manager.
            get { return new ScriptCurrentPeriodMdxReplacer(CubeDef, GetCurrentQueryDateProvider(), AmoDataManagerFactory.CreateAmoDataManager(Connection), new DateDimensionKeyFormatProvider(this.CubeConfiguration)); }
        }
    }
}
