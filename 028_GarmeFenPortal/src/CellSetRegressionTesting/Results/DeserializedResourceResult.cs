/*
 * Plain settable holder for a result read back from text. The serializer's Deserialize fills it,
 * starts every text output as an empty string, and parses only Path, ResourceName and
 * AsciiWithCaptions.
 */
namespace GarmeFen.Portal.CellSetRegressionTesting.Results
{
    // This class must produce output same as EvaluatedResourceResult
    // for comparison and action
    public class DeserializedResourceResult : IRegressionTestResourceResult
    {
        public string Path { get; set; }
        public string ResourceName { get; set; }
        
        public string AsciiWithUniqueNames { get; set; }
        public string AsciiWithCaptions { get; set; }

        public string Html { get; set; }
        public string Mdx { get; set; }
        public string Css { get; set; }

        public override string ToString()
        {
            return "Result for: " + Path;
        }
    }
}
