namespace Pelvazo.Olap.Query
{
    using System.Linq;
    using GarmeFen.Core.Resources;
    using Pelvazo.CubeModel;
    using Pelvazo.Query.CubeModel;
    using Pelvazo.Query.QueryParts;

    /// <summary>
    /// Presents a Pelvazo calculated member as a level-0 cube member whose unique name is the
    /// calculated member's Id.
    /// </summary>
    public class PelvazoCalculatedMemberMember : PelvazoMember, IDisplayedInFolder
    {
        public PelvazoCalculatedMemberMember(PelvazoCalculatedMember pelvazoCalculatedMember)
        {
            this.UniqueName = pelvazoCalculatedMember.Id.ToString();
            this.Description = pelvazoCalculatedMember.Description.Value;
            this.LNum = 0;
            this.Caption = pelvazoCalculatedMember.Name.Value;
            this.DisplayFolderPath = pelvazoCalculatedMember.DisplayFolder?.Value;
            // ChildCount is the number of the calculated member's child resource properties.
            this.ChildCount = pelvazoCalculatedMember.GetChildResourceProperties().Count();
            this.ObjectSource = ObjectSource.Pelvazo;
        }

        public string DisplayFolderPath { get; set; }
    }
}
