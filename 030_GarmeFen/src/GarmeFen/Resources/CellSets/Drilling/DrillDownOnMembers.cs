/*
 * Drills down only on a chosen collection of members rather than a whole hierarchy. It yields one
 * drill-down set labelled with the members' captions, and takes the hierarchy from the first
 * member.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Localization;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;
using Pelvazo.Text;


namespace GarmeFen.Resources.CellSets.Drilling;


public class DrillDownOnMembers : DrillAction
{
    #region ** constructors ***************************************************

    public DrillDownOnMembers(IReadOnlyCollection<IPelvazoMember> members) 
        => mMembers = members;


    #endregion
    #region ** methods: single ************************************************
    
    override protected IEnumerable<Pelvazo.Query.QueryParts.ISet> DrillSets(IEnumerable<Pelvazo.Query.QueryParts.ISet> hierarchySets)
    {
        // All hierarchy sets become one list, and the drill-down is limited to the sets built from
        // the stored members.
        var ret = SystemTemplate.DrillDownOnMembers(new SetList(hierarchySets), MembersSets(mMembers));
        // Captions are joined with ", ", so members Q1 and Q2 fill the label format with "Q1, Q2".
        ret.Name = new LocalizableString(
            CellSetResourceText.Label_DrillDownOn.FormatWith(
                mMembers.Select(m => m.Caption).Join(", ")));
        yield return ret;
    }


    #endregion
    #region ** properties *****************************************************

    /// <summary>
    /// First throws on an empty collection, so at least one member is required.
    /// </summary>
    override protected string Hierarchy => mMembers.First().Hierarchy;


    #endregion
    #region ** fields *********************************************************

    private readonly IReadOnlyCollection<IPelvazoMember> mMembers;

    #endregion
}
