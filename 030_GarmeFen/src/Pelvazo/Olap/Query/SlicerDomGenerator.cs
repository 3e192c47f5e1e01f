/*
 * Builds the MDX text for a slicer query whose member lists are capped by the SlicerComboBoxLimit
 * setting. The query's layer sets are grouped into runs of neighbouring sets with equal
 * dimensionality. Each run becomes one set, capped by Head, or by Tail over NonEmpty when a time
 * hierarchy is present, and is selected with four member properties. A final empty set is
 * selected, static set evaluation is forced, and the query string is produced. Any failure is
 * logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Settings;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;

namespace Pelvazo.Olap.Query
{
    public class SlicerDomGenerator
        : DomGenerator
    {
        public SlicerDomGenerator(ICubeDefinition cubeDef, SlicerQuery slicerQuery, ICubeConnectionInfo connection)
            : base(cubeDef, slicerQuery, connection)
        {
        }

        public override IEnumerable<string> GetPossibleHierarchyConflicts()
        {
            return ((SlicerQuery)Query).Layers.Dimensionality;
        }

        public string GetMdx(string cubeName)
        {
            ClearQueryDiagnosticInfo();

            // The constructor takes a SlicerQuery, so this cast matches the query passed in.
            var slicerQuery = (SlicerQuery)Query;

            var propList = new List();
            propList.AddExpression(new MdxString("MEMBER_TYPE"));
            propList.AddExpression(new MdxString("HIERARCHY_UNIQUE_NAME"));
            propList.AddExpression(new MdxString("PARENT_UNIQUE_NAME"));
            propList.AddExpression(new MdxString("CHILDREN_CARDINALITY"));
            var propertiesList = new DimensionPropertyList(propList);

            // At least one set must exist, because the first set opens the first run and decides
            // whether that run uses Tail.
            var containsTimeHierarchy = slicerQuery.Layers.Sets[0].Dimensionality.Any(h => CubeDef.IsTimeHierarchy(h));

            var currentDimensionality = slicerQuery.Layers.Sets[0].Dimensionality;
            var currentMdxObj = slicerQuery.Layers.Sets[0].Accept(this);
            // A visitor result that is not already an MdxSet is wrapped in a new one, so later
            // sets of the same run can be appended to it.
            var expression = currentMdxObj as MdxSet ?? new MdxSet().MdxObject(currentMdxObj);

            for (var i = 1; i < slicerQuery.Layers.Sets.Count; ++i)
            {
                // For example, dimensionalities A, A, B give two selects (both A sets together,
                // then B), while A, B, A give three, since only neighbouring sets merge.
                if (!CollectionEqualityHelper.AreEqual<string>(currentDimensionality, slicerQuery.Layers.Sets[i].Dimensionality))
                {
                    AddHeadOrTailToAxis(expression, propertiesList, containsTimeHierarchy);

                    containsTimeHierarchy = slicerQuery.Layers.Sets[i].Dimensionality.Any(h => CubeDef.IsTimeHierarchy(h));

                    currentDimensionality = slicerQuery.Layers.Sets[i].Dimensionality;
                    currentMdxObj = slicerQuery.Layers.Sets[i].Accept(this);
                    expression = currentMdxObj as MdxSet ?? new MdxSet().MdxObject(currentMdxObj);
                }
                else
                {
                    expression.MdxObject(slicerQuery.Layers.Sets[i].Accept(this));
                }
            }

            // The loop emits a run only when the next one starts, so the last run is emitted here.
            AddHeadOrTailToAxis(expression, propertiesList, containsTimeHierarchy);

            DomQuery.Select(new MdxSet());

            ForceStaticSetEvaluation();

            try
            {
                return GetQueryString(cubeName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error
                (
                    ex,
                    "Slicer DOM generation failed on {Cube}",
                    cubeName
                );
                throw;
            }
        }
        
        private void AddHeadOrTailToAxis(IMdxObject expression, IMdxObject propertiesList, bool containsTimeHierarchy)
        {
            // A time run takes the last members left after empty ones are dropped. Any other run
            // takes its first members unfiltered. Both are limited to SlicerComboBoxLimit.
            if (containsTimeHierarchy)
                DomQuery.Select(new MdxFunction(FunctionName.Tail)
                    .Parameter(new MdxFunction(FunctionName.Nonempty).Parameter(expression))
                    .Parameter(new MdxString(ApplicationSettings.Current.SlicerComboBoxLimit.ToPlainString())),
                    propertiesList);
            else
                DomQuery.Select(new MdxFunction(FunctionName.Head)
                    .Parameter(expression)
                    .Parameter(new MdxString(ApplicationSettings.Current.SlicerComboBoxLimit.ToPlainString())),
                    propertiesList);
        }
    }
}
