/*
 * Converts a set list into a FormulaConversion set. A list whose only set is already a
 * FormulaConversion template returns that set as is; any other list, including one with several
 * sets, is wrapped in a new FormulaConversion template.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Drillthrough
{
  static class DrillthroughHelper
  {

    public static ISet ToFormulaConversionSet(this SetList sets) =>
      sets.Sets.SingleOrDefaultIfMore()?.IsSystemTemplate(SystemResources.FormulaConversion) == true
        ? (SetTemplateInstance)sets.Sets.Single()
        : SystemTemplate.FormulaConversion(sets);
  }
}
