/*
 * Maps each case of a SQL data type to an XML Schema type name through Match, which takes one
 * handler per case. Only the string case carries a length, taken from the string type; every other
 * case leaves Length null.
 */
using Autofac.AttributeExtensions;
using ObmeDor.SqlGraph.DataTypes;


namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Dsv
{
    [SingleInstance(As = new[] { typeof(IXsDataTypeConverter) })]
    internal class XsDataTypeConverter : IXsDataTypeConverter
    {
        const string XsLong = "xs:long";
        const string XsString = "xs:string";
        const string XsDecimal = "xs:decimal";
        const string XsDateTime = "xs:dateTime";
        const string XsBoolean = "xs:boolean";

        public XsDataType ToXsDataType(SqlDataType dataType)
        {
            return dataType.Match(
                integerDataType => new XsDataType(XsLong),
                stringDataType =>
                    new XsDataType(XsString, stringDataType.Length),
                dateTimeDataType => new XsDataType(XsDateTime),
                numericDataType => new XsDataType(XsDecimal),
                binaryDataType => new XsDataType(XsBoolean),
                booleanDataType => new XsDataType(XsBoolean),
                dateDataType => new XsDataType(XsDateTime)
            );
        }
    }

    /// <summary>
    /// Holds an XML Schema type name and an optional length; the parameterless constructor leaves
    /// both unset.
    /// </summary>
    public class XsDataType
    {
        public string XsName { get; set; }
        public int? Length { get; set; }

        public XsDataType() { }

        public XsDataType(string xsname)
        {
            XsName = xsname;
        }

        /// <summary>
        /// Chains to the one-argument constructor so the name is set before Length.
        /// </summary>
        public XsDataType(string xsname, int? length): this(xsname)
        {
            Length = length;
        }
    }
}
