using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Copilot
{
    /// <summary>
    /// The reporting prompt's "Guidelines when using documentation" section (interpolated as text): where the agent
    /// takes what it says about the product's features from, namely the documentation tools it is given.
    /// </summary>
    [SingleInstance]
    public class DocumentationSourceList
    {
        public string Prompt =>
            """
            - The product documentation is the only source for how a feature works and where it is in the UI. Reach it
              through the documentation tools: SearchDocumentation first, then ListDocuments, GetDocumentTableOfContents,
              ReadDocument or ReadDocumentSection for more of a document.
            - Name the documents used as Markdown links to their LiveUrl.
            """;

        public override string ToString() => Prompt;
    }
}
