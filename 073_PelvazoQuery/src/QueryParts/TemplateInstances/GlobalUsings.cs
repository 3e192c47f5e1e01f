// The part's files use the typed template instances (NumericTemplateInstance, SetTemplateInstance, ...)
// without a using line of their own: project-wide, like the usings in the project file. Kept in a file
// of its own because the namespace exists only once the template instances build.
global using Pelvazo.Query.QueryParts.TemplateInstances;
