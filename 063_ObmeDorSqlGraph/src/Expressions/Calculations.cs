/*
 * Defines the expression and constraint nodes for free calculation text and for calculation
 * templates. Each class only stores its constructor inputs and passes itself to the matching
 * GenerateSql overload of the generator it is given, so the SQL text is built by the generator.
 * KeyedTemplateExpressions maps variable names to either one expression or an array of nested
 * maps, so template variables can nest to any depth.
 */
namespace ObmeDor.SqlGraph.Expressions;

using OneOf;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates;
using ObmeDor.SqlGraph.DataTypes;

public class QCalculationExpression: IExpression, ITokenizedQuery {

    public QCalculationExpression(
        string expression, 
        ITokensProvider pipelineTokensProvider, 
        IEnumerable<ISqlTokenReplacer> tokenReplacers) {

        Statement = expression;
        PipelineTokensProvider = pipelineTokensProvider;
        TokenReplacers = tokenReplacers;
    }

    public string Statement { get; }

    public ITokensProvider PipelineTokensProvider { get; }

    public IEnumerable<ISqlTokenReplacer>? TokenReplacers { get; }

    public SqlDataType DataType => null!;

    public string GenerateSql(IQuerySqlGenerator generator) {
        return generator.GenerateSql(this);
    }
}

public class QCalculationTemplateConstraints: IConstraint {

    public QCalculationTemplateConstraints(
        ICalculationTemplate template, 
        KeyedTemplateExpressions variables, 
        IEnumerable<ISqlTokenReplacer>? tokenReplacers) {
        Template = template;
        Variables = variables;
        TokenReplacers = tokenReplacers;
    }

    public ICalculationTemplate Template { get; }

    public KeyedTemplateExpressions Variables { get; }

    public IEnumerable<ISqlTokenReplacer>? TokenReplacers { get; }

    public string GenerateSql(IConstraintSqlGenerator generator) {
        return generator.GenerateSql(this);
    }
}

/// <summary>
/// Each key holds either a single expression or an array of further keyed maps, and those maps can
/// nest again.
/// </summary>
public class KeyedTemplateExpressions: Dictionary<string, OneOf<IExpression, KeyedTemplateExpressions[]>>;
