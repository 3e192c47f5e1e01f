namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Serialization
{
    /// <summary>
    /// XML namespace URIs used when reading and writing cube definition documents; each must match
    /// the document exactly, so a changed character stops elements from matching.
    /// </summary>
    public static class AnalysisServicesNamespaces
    {
        /// <summary>
        /// Record the xml namespace "urn:schemas-microsoft-com:xml-msdata". Microsoft Data namespace.
        /// </summary>
        public const string MsData = "urn:schemas-microsoft-com:xml-msdata";

        /// <summary>
        /// Record the xml namespace "urn:schemas-microsoft-com:xml-msprop". Microsoft proprietary namespace.
        ///  </summary>
        public const string MsProp = "urn:schemas-microsoft-com:xml-msprop";

        /// <summary>
        /// Record the xml namespace "http://www.w3.org/2001/XMLSchema". 
        /// This namespace is part of the XSD schema.
        /// This namespace contains all the schema elements (e.g. "element", "complexType" etc).
        /// </summary>
        public const string XmlSchema = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// Used for schema instance attributes such as type and nil on serialized elements.
        /// </summary>
        public const string XmlSchemaInstance = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Engine namespaces grouped by year; each year has a base form and a repeated-segment
        /// form, and both may appear in one document, so each needs its own constant.
        /// </summary>
        public const string AsEngine2003 = "http://schemas.microsoft.com/analysisservices/2003/engine";
        public const string AsEngine20032 = "http://schemas.microsoft.com/analysisservices/2003/engine/2";
        public const string AsEngine200322 = "http://schemas.microsoft.com/analysisservices/2003/engine/2/2";
        public const string AsEngine2008100100 = "http://schemas.microsoft.com/analysisservices/2008/engine/100/100";
        public const string AsEngine2010200 = "http://schemas.microsoft.com/analysisservices/2010/engine/200";
        public const string AsEngine2010200200 = "http://schemas.microsoft.com/analysisservices/2010/engine/200/200";
        public const string AsEngine2011300 = "http://schemas.microsoft.com/analysisservices/2011/engine/300";
        public const string AsEngine2011300300 = "http://schemas.microsoft.com/analysisservices/2011/engine/300/300";
        public const string AsEngine2012400 = "http://schemas.microsoft.com/analysisservices/2012/engine/400";
        public const string AsEngine2012400400 = "http://schemas.microsoft.com/analysisservices/2012/engine/400/400";
        /// <summary>
        /// Namespace of DataSet diffgram markup, which records changes against original rows.
        /// </summary>
        public const string Diffgram = "urn:schemas-microsoft-com:xml-diffgram-v1";
    }
}
