/*
 * Turns ADOMD client Member objects into IPelvazoMember instances, using a cube definition looked
 * up once from the data manager's connection info as a member cache. A member already known to
 * that definition is reused. Otherwise a new PelvazoMember is built from the ADOMD unique name,
 * description, level depth and caption. In both cases its child count and properties are refreshed
 * from the ADOMD member, and it is stored back into the definition under its unique name only when
 * it reports itself fully populated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AnalysisServices.AdomdClient;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query.CubeModel;
using AdomdClient = Microsoft.AnalysisServices.AdomdClient;

namespace Pelvazo.CubeModel.Factory
{
    internal class AdomdMemberFactory : AbstractMemberFactory
    {
        /// <summary>
        /// Member cache shared with other users of the same connection's cube definition; it is set
        /// once in the constructor.
        /// </summary>
        private ICubeDefinition cubeDef;

        internal AdomdMemberFactory(IAdomdDataManager dataManager)
        {
            this.cubeDef = Pelvazo.Query.CubeDefinitionFactory.GetCubeDef(dataManager.ConnectionInfo);
        }

        internal override IPelvazoMember BuildMember(System.Xml.XmlNode member)
        {
            throw new NotImplementedException();
        }

        internal override IPelvazoMember BuildMember(AdomdClient.Member member)
        {
            IPelvazoMember newMember = null;
            
            string uniqueName = member.UniqueName;
            if (cubeDef.HasMember(uniqueName))
            {
                newMember = cubeDef.GetMember(uniqueName);
            }

            if (newMember == null)
            {
                newMember = new PelvazoMember(uniqueName, member.Description, member.LevelDepth)
                {                        
                    Caption = member.Caption
                };
            }

            // Measures and formulas get zero children whatever the server reports. Other types
            // take ADOMD's count, and Convert.ToInt32 throws OverflowException if that count
            // exceeds the int range.
            newMember.ChildCount = newMember.Type == PelvazoMemberType.Measure || newMember.Type == PelvazoMemberType.Formula ? 0 : Convert.ToInt32(member.ChildCount);
            newMember.PopulateProperties(GetMemberProperties(member));

            if (newMember.IsFullyPopulated)
            {
                cubeDef.SetMember(uniqueName, newMember);
            }
            
            return newMember;
        }

        private static IEnumerable<KeyValuePair<string, string>> GetMemberProperties(AdomdClient.Member member)
        {
            // Properties whose value is null are dropped, and the rest become name/value pairs
            // holding the value's ToString text.
            return member.MemberProperties.Cast<MemberProperty>().Where(kv => kv.Value != null).Select(p => new KeyValuePair<string, string>(p.Name, p.Value.ToString()));
        }
    }
}
