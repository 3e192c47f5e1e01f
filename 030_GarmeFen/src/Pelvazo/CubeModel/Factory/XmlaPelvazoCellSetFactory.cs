/*
 * Turns an XMLA multidimensional-dataset result element into an IPelvazoCellSet.
 * BuildPelvazoCellSet selects every axis except the slicer and passes two lazy sequences to the
 * base class. The first maps each axis's tuples to PelvazoTuple lists through one
 * XmlaMemberFactory bound to the shared cube definition. The second reads cells in CellOrdinal
 * order, filling gaps in the ordinals with PelvazoCell.Null so that the sequence covers the whole
 * column-by-row grid. All XPath queries rely on the prefixes registered by
 * GetXmlaNameSpaceManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using Pelvazo.Attributes;
using Pelvazo.Olap.Adomd;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Text;

namespace Pelvazo.CubeModel.Factory
{
    internal class XmlaPelvazoCellSetFactory : AbstractPelvazoCellSetFactory
    {
        /// <summary>
        /// The mddataset namespace that the xamd prefix maps to in every query here.
        /// </summary>
        internal const string NSXMLA_MD_DATASET = "urn:schemas-microsoft-com:xml-analysis:mddataset";
        internal const string NSXMLA_MD_DATASET_PREFIX = "xamd";

        private readonly ICubeDefinition _cubeDef;
        private readonly PelvazoCellFactory _pelvazoCellFactory = new PelvazoCellFactory();

        public XmlaPelvazoCellSetFactory([NotNull] ICubeDefinition cubeDef)
        {
            _cubeDef = cubeDef ?? throw new ArgumentNullException("cubeDef");
        }

        /// <summary>
        /// Iterator: each Tuple element becomes one PelvazoTuple whose members keep their document
        /// order. Because this is an iterator, the null check runs only when enumeration starts,
        /// not when the method is called.
        /// </summary>
        private static IEnumerable<PelvazoTuple> AxisSetTuples(XmlNodeList axisTuples, XmlNamespaceManager nsmgr, AbstractMemberFactory memberFactory)
        {
            if (axisTuples == null)
            {
                throw new ArgumentNullException("axisTuples");
            }

            foreach (XmlNode tupleNode in axisTuples)
            {
                var members = new List<IPelvazoMember>();
                foreach (XmlNode memberNode in tupleNode.SelectNodes("xamd:Member", nsmgr))
                {
                    members.Add(memberFactory.BuildMember(memberNode));
                }

                yield return new PelvazoTuple(members);
            }
        }

        private IEnumerable<PelvazoCell> Cells(XmlElement xmla)
        {
            XmlNamespaceManager nsmgr = GetXmlaNameSpaceManager();
            // Column and row counts come from the Axis0 and Axis1 tuple counts, each floored at 1
            // so that a missing axis still counts as one cell along it. For example, 3 column
            // tuples and no Axis1 give a 3 x 1 grid of 3 cells.
            int cCols = Math.Max(xmla.SelectNodes("//xamd:Axes/xamd:Axis[@name='Axis0']/xamd:Tuples/xamd:Tuple", nsmgr).Count, 1);
            int cRows = Math.Max(xmla.SelectNodes("//xamd:Axes/xamd:Axis[@name='Axis1']/xamd:Tuples/xamd:Tuple", nsmgr).Count, 1);

            XPathNavigator navigator = xmla.CreateNavigator();
            // Cells are sorted numerically by CellOrdinal, because the gap filling below needs
            // ascending ordinals.
            XPathExpression cellExpression = navigator.Compile("//xamd:CellData/xamd:Cell");
            cellExpression.AddSort("@CellOrdinal", XmlSortOrder.Ascending, XmlCaseOrder.None, string.Empty, XmlDataType.Number);
            cellExpression.SetContext(nsmgr);
            XPathNodeIterator it = navigator.Select(cellExpression);

            // currentCellOrdinal is the next ordinal still to be emitted. cellException keeps only
            // the first cell error, and validCell records whether any cell arrived without an
            // error.
            int currentCellOrdinal = 0;
            OlapException cellException = null;
            bool validCell = false;

            while (it.MoveNext())
            {
                int cellOrdinal = Convert.ToInt32(it.Current.GetAttribute("CellOrdinal", nsmgr.DefaultNamespace));
                // Emits a Null cell for each skipped ordinal. With ordinals 0 and 2 present: at 0
                // the test fails and current becomes 1. At 2, one Null is yielded for ordinal 1,
                // then the test fails and current becomes 3.
                while (cellOrdinal != currentCellOrdinal++)
                {
                    yield return PelvazoCell.Null;
                }

                XPathNavigator valueNode = it.Current.SelectSingleNode("xamd:Value", nsmgr);
                // The xsi:type prefix is stripped, so "xsd:double" reaches the cell factory as
                // "double".
                XPathNavigator valueTypeNode = it.Current.SelectSingleNode("xamd:Value/@xsi:type", nsmgr);
                XPathNavigator formattedValueNode = it.Current.SelectSingleNode("xamd:FmtValue", nsmgr);

                PelvazoCell cell = _pelvazoCellFactory.Create(
                    valueNode != null ? valueNode.Value : null,
                    valueTypeNode != null ? valueTypeNode.Value.Substring(valueTypeNode.Value.IndexOf(":", StringComparison.Ordinal) + 1) : null,
                    formattedValueNode != null ? formattedValueNode.Value : null,
                    GetProperties(it.Current));

                // An Error element under FmtValue sets the cell's message. Only the first error
                // becomes an OlapException, with the description used for both of its message
                // arguments.
                XPathNavigator errorNode = it.Current.SelectSingleNode("xamd:FmtValue/xamd:Error", nsmgr);
                if (errorNode != null)
                {
                    string errorCode, errorDescription, errorMessage;
                    AdomdQueryRunner.ExtractCellError(errorNode, nsmgr, out errorCode, out errorDescription, out errorMessage);
                    cell.ErrorMessage = errorMessage;
                    if (cellException == null)
                    {
                        cellException = new OlapException(errorDescription, errorDescription) { ASErrorCode = errorCode };
                    }
                }
                else
                {
                    validCell = true;
                }

                yield return cell;
            }

            // Pads missing trailing ordinals. Continuing the 2 x 2 example, ordinal 3 becomes Null
            // and the loop stops once current reaches 4.
            while (currentCellOrdinal++ < cRows * cCols)
            {
                yield return PelvazoCell.Null;
            }

            // Throws only when every returned cell carried an error. The throw comes after all
            // cells have been yielded, so a consumer sees it at the end of enumeration.
            if (cellException != null && !validCell)
            {
                throw cellException;
            }
        }

        private IDictionary<string, string> GetProperties(XPathNavigator node)
        {
            // Every child except Value and FmtValue becomes a property keyed by its name.
            // ToDictionary throws ArgumentException if two children share a name.
            Dictionary<string, string> properties = node.SelectChildren(XPathNodeType.All)
                .Cast<XPathNavigator>()
                .Where(x => x.Name != "Value" && x.Name != "FmtValue")
                .ToDictionary(x => x.Name, x => x.Value);

            // A Language property is added from the default measure's culture LCID, but only when
            // the cell has none and a culture is set.
            if (!properties.ContainsKey("Language") && _cubeDef.DefaultMeasure.DefaultCulture != null)
            {
                properties.Add("Language", _cubeDef.DefaultMeasure.DefaultCulture.LCID.ToPlainString());
            }

            return properties;
        }

        /// <summary>
        /// Builds a fresh manager on each call, registering xamd, xsd, xsi and the XMLA exception
        /// namespace under "ex".
        /// </summary>
        internal static XmlNamespaceManager GetXmlaNameSpaceManager()
        {
            var document = new XmlDocument();
            var nsmgr = new XmlNamespaceManager(document.NameTable);
            nsmgr.AddNamespace(NSXMLA_MD_DATASET_PREFIX, NSXMLA_MD_DATASET);
            nsmgr.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
            nsmgr.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            nsmgr.AddNamespace("ex", "urn:schemas-microsoft-com:xml-analysis:exception");
            return nsmgr;
        }

        public IPelvazoCellSet BuildPelvazoCellSet(XmlElement resultSet)
        {
            if (resultSet == null)
            {
                throw new ArgumentNullException("resultSet");
            }

            XmlNamespaceManager nsmgr = GetXmlaNameSpaceManager();
            // The slicer axis is excluded, so AxesReturned counts only the query axes.
            XmlNodeList axes = resultSet.SelectNodes("//xamd:Axes/xamd:Axis[@name!='SlicerAxis']", nsmgr);
            // One member factory, and so one string pool, serves every axis of this result.
            var memberFactory = new XmlaMemberFactory(nsmgr, _cubeDef);

            IPelvazoCellSet cellSet = AbstractPelvazoCellSetFactory.BuildPelvazoCellSet(
                axes.Cast<XmlNode>().Select(axis => AxisSetTuples(axis.SelectNodes("xamd:Tuples/xamd:Tuple", nsmgr), nsmgr, memberFactory)),
                Cells(resultSet));
            cellSet.AxesReturned = axes.Count;
            return cellSet;
        }
    }
}
