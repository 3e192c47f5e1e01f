/*
 * Builds IPelvazoMember instances from XMLA multidimensional-dataset Member elements. The caller
 * supplies a namespace manager mapping the xamd prefix and the cube definition that serves as a
 * member cache. Each member is looked up by its xamd:UName text, and a miss produces a bare member
 * from UName and LNum. Every child element is then copied onto the member as a property, with
 * names and values routed through a string pool held by the factory. Fully populated members are
 * registered as short-term members of the cube definition so that later tuples can reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Pelvazo.Attributes;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;
using AdomdClient = Microsoft.AnalysisServices.AdomdClient;

namespace Pelvazo.CubeModel.Factory
{
    internal class XmlaMemberFactory : AbstractMemberFactory
    {
        #region Private data members

        private readonly ICubeDefinition _cubeDef;
        private readonly XmlNamespaceManager _nsmgr;
        /// <summary>
        /// The pool lives as long as the factory, so one factory used for a whole result shares
        /// pooled strings across all of its members.
        /// </summary>
        private readonly StringPool _stringPool = new StringPool();
        #endregion

        internal XmlaMemberFactory([NotNull] XmlNamespaceManager nsmgr, [NotNull]ICubeDefinition cubeDef)
        {
            if (nsmgr == null)
            {
                throw new ArgumentNullException("nsmgr");
            }
            if (cubeDef == null)
            {
                throw new ArgumentNullException("cubeDef");
            }
            _nsmgr = nsmgr; 
            _cubeDef = cubeDef;
        }

        #region Private/Protected helpers
        internal override IPelvazoMember BuildMember(AdomdClient.Member member)
        {
            throw new NotImplementedException();
        }

        internal override IPelvazoMember BuildMember(XmlNode memberNode)
        {
            // Each Member element must carry a xamd:UName child, because its text is the cache
            // key.
            string uniqueName = memberNode.SelectSingleNode("xamd:UName", _nsmgr).InnerText;

            var newMember = CachedMember(uniqueName) ?? BuildBasicMember(memberNode);

            // All child elements become properties, including UName and LNum themselves, so a
            // cached member is refreshed with this tuple's values.
            newMember.PopulateProperties(GetMemberProperties(memberNode));

            // The Hierarchy attribute fills the hierarchy only when the member has none, so a
            // cached member keeps the hierarchy it already has.
            if (memberNode.Attributes?["Hierarchy"] != null && newMember.Hierarchy == null)
            {
                newMember.Hierarchy = PooledString(memberNode.Attributes["Hierarchy"].Value);
            }

            // Members whose unique name contains the Pelvazo token are never cached, and the
            // HasMember check stops an existing entry from being added a second time.
            if (newMember.IsFullyPopulated && 
                !newMember.UniqueName.Contains(QueryConstants.PelvazoToken)&&
                !_cubeDef.HasMember(uniqueName))
            {
                _cubeDef.AddShortTermMember(newMember);
            }

            return newMember;
        }

        private IPelvazoMember CachedMember(string uniqueName)
        {
            if (!_cubeDef.HasMember(uniqueName))
                return null;
            
            return _cubeDef.GetMember(uniqueName);
        }

        private IEnumerable<KeyValuePair<string, string>> GetMemberProperties(XmlNode memberNode) => 
            memberNode.ChildNodes.Cast<XmlNode>().SelectMany(GetMemberProperty);

        protected IEnumerable<KeyValuePair<string, string>> GetMemberProperty(XmlNode propertyNode)
        {
            string propertyName = PooledString(UnEscapePropertyElementName2005(propertyNode.Name));
            string value = PooledString(propertyNode.InnerText);

            yield return new KeyValuePair<string, string>(propertyName, value);

            XmlNode propertyType = propertyNode.SelectSingleNode("@xsi:type", _nsmgr);
            if (propertyType != null)
            {
                string typeName = PooledString(propertyType.Value.Substring(propertyType.Value.IndexOf(":") + 1));
                string propertyTypeName = PooledString(propertyName + "@TYPE");

                yield return new KeyValuePair<string, string>(propertyTypeName, typeName);
            }
        }

        private string PooledString(string text)
        {
            return _stringPool.GetOrAdd(text);
        }

        /// <summary>
        /// The description is left empty. LNum must be present and hold an integer for
        /// Convert.ToInt32 to succeed.
        /// </summary>
        protected PelvazoMember BuildBasicMember(XmlNode memberNode)
        {
            string uniqueName = memberNode.SelectSingleNode("xamd:UName", _nsmgr).InnerText;

            var levelNumber = Convert.ToInt32(memberNode.SelectSingleNode("xamd:LNum", _nsmgr).InnerText);

            return new PelvazoMember(uniqueName, string.Empty, levelNumber);
        }
        #endregion
    }
}
