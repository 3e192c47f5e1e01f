/*
 * Exposes documentation search and retrieval to a copilot as five tools, each a CopilotTool that
 * wraps one private async method with a caption and, for search, a description for the model.
 * Every method passes its arguments to the injected ApiServiceClient. A null reply becomes an
 * InvalidToolUsageException whose message names the query, path or section, so the copilot
 * receives an error instead of an empty result. Only search needs the API key setting, and only
 * search reshapes the service's reply, into the SearchResult records declared here.
 */
using System.ComponentModel;

using Autofac.AttributeExtensions;

using GarmeFen.Core.ApiService;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Copilot;

/// <summary>
/// Registered once, as ICopilotToolSource and as itself (028's ReportingCopilotProvider takes it); it holds only
/// the injected setting and client, so calls share no other state.
/// </summary>
[SingleInstance(As = [typeof(ICopilotToolSource), typeof(DocumentationCopilotTools)])]
public class DocumentationCopilotTools : ICopilotToolSource
{
    /// <summary>
    /// Each read builds a new array, and because the tool properties are expression-bodied it also
    /// builds new CopilotTool instances; the order here is the order in which the tools are listed.
    /// </summary>
    public CopilotTool[] Tools =>
    [
        SearchDocumentationTool,
        ListDocumentsTool,
        ReadDocumentTool,
        GetDocumentTableOfContentsTool,
        ReadDocumentSectionTool
    ];

    private CopilotTool SearchDocumentationTool => new(SearchDocumentation)
    {
        Caption = (call, _) =>
        {
            // The caption shows the query the model passed, formatted into the CopilotToolText
            // search text.
            string query = call.Argument<string>("query");
            return CopilotToolText.SearchDocumentation.FormatWith(query);
        },
        Description = """
                      Search the Pelvazo Data Hub documentation using a **semantic** search service. Search query tips:
                      - Queries should be framed as questions.
                      - Avoid keyword stuffing and sending multiple queries with only slight tweaks to the wording.
                      - Avoid aggregating queries, prefer separate tool calls. 
                      - Avoid including "Pelvazo Data Hub" in the query.

                      DO NOT use the ReadDocumentSection tool to request sections already returned by this tool.
                      This is end-user product documentation only.

                      After answering the user's question, provide links to the documentation that was used in the form:

                      References:
                      - [Title](LiveUrl)
                      """
    };

    /// <summary>
    /// Returned to the model as the tool result; the sections keep the order in which the service
    /// returned them.
    /// </summary>
    public record SearchResult(SearchResultSection[] Sections);

    public record SearchResultSection(string DocumentPath, string SectionTitle, string Content, string LiveUrl);

    private readonly OpenAiApiKeySetting openAiApiKeySetting;
    private readonly ApiServiceClient apiServiceClient;

    public DocumentationCopilotTools(OpenAiApiKeySetting openAiApiKeySetting, ApiServiceClient apiServiceClient)
    {
        this.openAiApiKeySetting = openAiApiKeySetting;
        this.apiServiceClient = apiServiceClient;
    }

    private async Task<SearchResult> SearchDocumentation(string query, CancellationToken cancellationToken)
    {
        // The key is checked on every call, before any request is made, so an unset or empty
        // setting fails here with a plain Exception rather than a tool-usage error.
        if (openAiApiKeySetting.Value.IsNullOrEmpty())
        {
            throw new Exception("Missing OpenAI API embeddings key");
        }

        // The key, the query and the literal 10 go to the search service; a null response is
        // reported to the copilot as a failed search.
        var searchResults = await apiServiceClient.SearchDocumentation(openAiApiKeySetting.Value, query, 10, cancellationToken).ConfigureAwait(false)
                            ?? throw new InvalidToolUsageException("Search query failed.");

        // Each result's Fragment becomes Content, while path, title and live URL pass through
        // unchanged; these supply the Title and LiveUrl pairs for the References list the
        // description asks for.
        return new SearchResult(searchResults.Data
            .Select(r => new SearchResultSection(r.DocumentPath, r.SectionTitle, r.Fragment, r.LiveUrl))
            .ToArray());
    }

    private CopilotTool ListDocumentsTool => new(ListDocuments)
    {
        Caption = (call, _) =>
        {
            string? folder = call.Argument<string>("folder");
            return folder == null
                    ? CopilotToolText.ReadDocument
                    : CopilotToolText.SearchDocumentation.FormatWith(folder);
        }
    };

    private async Task<string[]> ListDocuments(string? folder, CancellationToken cancellationToken)
    {
        // A null folder is passed on unchanged; only a null reply raises the error, and an empty
        // array does not.
        return await apiServiceClient.ListDocuments(folder, cancellationToken).ConfigureAwait(false) ?? throw new InvalidToolUsageException("Failed to list documents.");
    }

    private CopilotTool ReadDocumentTool => new(ReadDocument)
    {
        Caption = (_, _) => CopilotToolText.ReadDocument
    };

    private async Task<DocumentationDocument> ReadDocument(string documentPath, CancellationToken cancellationToken)
    {
        // Reading needs no API key; any null reply is reported as the document not being found.
        return await apiServiceClient.GetDocument(documentPath, cancellationToken).ConfigureAwait(false) ?? throw new InvalidToolUsageException($"Document '{documentPath}' not found.");
    }

    private CopilotTool GetDocumentTableOfContentsTool => new(GetDocumentTableOfContents)
    {
        Caption = (_, _) => CopilotToolText.ReadDocument
    };

    private async Task<DocumentationTableOfContents> GetDocumentTableOfContents(string documentPath, CancellationToken cancellationToken)
    {
        return await apiServiceClient.GetDocumentTableOfContents(documentPath, cancellationToken).ConfigureAwait(false) ?? throw new InvalidToolUsageException($"Document '{documentPath}' not found.");
    }

    private CopilotTool ReadDocumentSectionTool => new(ReadDocumentSection)
    {
        Caption = (_, _) => CopilotToolText.ReadDocument
    };

    private async Task<DocumentSection> ReadDocumentSection(string documentPath, string sectionTitle, CancellationToken cancellationToken)
    {
        // Path and title go to the service as given, and the error message names both.
        return await apiServiceClient.GetDocumentSection(documentPath, sectionTitle, cancellationToken).ConfigureAwait(false)
               ?? throw new InvalidToolUsageException($"Section '{sectionTitle}' not found in document '{documentPath}'.");
    }
}
