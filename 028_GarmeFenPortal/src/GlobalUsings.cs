// The part's files use the typed template instances (MemberTemplateInstance, SetTemplateInstance,
// NumericTemplateInstance, ...) without a using line of their own, as in 073 where they are declared:
// project-wide.
global using Pelvazo.Query.QueryParts.TemplateInstances;
// The query designer's client actions are GarmeFen.Presentation.ActionCollection (029; IPlaceholderWebService names
// it so); the Controls files name it bare.
global using ActionCollection = GarmeFen.Presentation.ActionCollection;
// The feature-switch style sheet builder is the part's own Helpers.SupportBundle class; the files name it bare.
global using FeatureSwitchesStyleSheetBuilder = GarmeFen.Portal.Helpers.SupportBundle.FeatureSwitchesStyleSheetBuilder;
