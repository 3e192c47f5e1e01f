/*
 * Supplies fixed domain background text describing models, pipelines, relationships, step types
 * and data sources. The same text is embedded both in the modelling agent's default prompt and in
 * the tool retry prompt, so any edit here changes what both agents are told. It holds no state and
 * takes no input.
 */
#nullable enable
using Autofac.AttributeExtensions;

namespace ObmeDor.UI.Controllers.Copilot.Prompts;

/// <summary>
/// One shared instance serves every consumer; because the text never changes, sharing it needs no
/// synchronisation.
/// </summary>
[SingleInstance(As = [typeof(ModellerCoreConcepts)])]
public class ModellerCoreConcepts
{
    /// <summary>
    /// The getter returns the same literal on every call. Because this raw string is not
    /// interpolated, any braces or quotes typed into it stay literal. Leading whitespace up to the
    /// closing delimiter's column is removed, so every content line must be indented at least that
    /// far or the code will not compile. Blank lines inside are kept and separate the Markdown
    /// sections, whose top headings start at level one like the other prompt sections. In the
    /// agent's default prompt this text follows the role section and precedes the response
    /// guidelines, separated by blank lines.
    /// </summary>
    public string Prompt =>
        """
        # Pelvazo Data Hub Model Design Concepts
        Pelvazo Data Hub is a sophisticated data warehousing and reporting analytics product. Data warehouses are built in Data Hub's low-code UI using models, pipelines, and steps.

        ## Models
        Models are the central component representing a data warehouse. Most of the time the model is not used directly to design the warehouse, but rather the pipelines and steps within the models are used to define how data is processed and transformed.

        ## Pipelines
        Pipelines represent end-to-end data processing workflows. Each pipeline:
        - Has a unique identifier (GUID) and name
        - Can establish semantic and flexible relationships with other pipelines
        - Begins with an input table and processes the table columns through a sequence of steps

        ## Pipeline Relationships
        Relationships are always created from the current pipeline to a target pipeline. There are two types of relationships are available:
        - Lookup relationships: support the creation of join transformations in the pipeline by looking up columns from the target pipeline.
        - Semantic layer relationships: are necessary to create use joins between the two pipelines in analytics reports. Note that this type of relationship can also be used to create join transformations.

        ## Pipeline Steps
        Steps are individual data processing units within a pipeline. Each step:
        - Has a name
        - Has an optional input filter expression
        - Performs a specific type of data transformation
        - Can be configured with various settings depending on type
        - Contains zero or more calculations and column lookups

        ### Step Types
        1. **Aggregate Step**: Performs data aggregation with customizable aggregation templates and functions (SUM, AVG, COUNT, etc.)
        2. **Mapping Step**: Maps columns from the incoming data. Allows changing data types, removing columns, renaming columns, or creating calculated columns (calculation).
        3. **SQL Step**: Executes custom SQL statements for complex transformations
            - Includes validation and status tracking for SQL expressions
        4. **Union Step**: Unions with the output of another pipeline
            - Columns with different names can be matched so they appear under the same column in the output
        5. **Unpivot Step**: rotates input columns into row values, transforming wide-format data (where data points are spread across multiple columns) into long-format data (where data points are stacked in rows).
        6. **History Step**: Manages temporal row changes and creates history tables
        7. **Initial Pass Through Step** and **Initial Mapping Step**: A special type of step that can only appear at the start of a pipeline and performs the same functions as the mapping step.
        8. **Classification Step**: Categorizes data according to defined rules
        9. **External Lookup Step**: Retrieves data from external sources e.g. PII classification from a web service

        ## Data Sources
        Data sources in Data Hub capture the connection details and data-extraction options for external systems such as databases, APIs, or files. They act as reusable connection configurations that define how Data Hub should connect to and extract data from source systems.

        Pipelines built from a data source will use a particular table from the data source, and the table columns will be input of the first step.
        """;
}
