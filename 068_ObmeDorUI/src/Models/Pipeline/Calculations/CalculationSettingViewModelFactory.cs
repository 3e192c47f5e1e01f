/*
 * Turns a pipeline step's hydrated calculation settings into the view models the UI reads. The
 * public Create matches on the kind of settings and either hands off to a private overload or
 * builds a time zone view model directly. Each result carries the step's id. Template settings are
 * flattened: every nested setting becomes its own entry in one flat list. Settings inside an array
 * group are tagged with that group's id so the grouping can be rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    /// <summary>
    ///     Converts the <see cref="IHydratedCalculationSettings"/> into a view model
    /// </summary>
    [SingleInstance]
    public class CalculationSettingViewModelFactory
    {
        /// <summary>
        /// Only one of the three lambdas runs, chosen by the kind of settings.
        /// </summary>
        public ICalculationSettingViewModel Create(IStep step, IHydratedCalculationSettings settings)
        {
            return settings.Match(
                sqlExpression: sqlExpression => Create(step, sqlExpression),
                timeZoneConversion: timeZoneConversion => new TimeZoneConversionSettingViewModel(step.Id, timeZoneConversion),
                template: template => Create(step, template));
        }

        private static ICalculationSettingViewModel Create(IStep step, IHydratedSqlExpressionCalculationSettings settings)
        {
            // Dependencies are wrapped as PipelineReferenceViewModel and copied into a list
            // straight away.
            return new SqlExpressionCalculationSettingViewModel(
                step.Id,
                settings.OutputColumnId,
                settings.Expression,
                settings.IncrementalOverrideCondition,
                settings.Dependencies.Select(d => new PipelineReferenceViewModel(d)).ToList(),
                settings.Prompt);
        }

        private static ICalculationSettingViewModel Create(IStep step, IHydratedCalculationTemplateSettings settings)
        {
            return new TemplateCalculationSettingViewModel(
                step.Id,
                settings.OutputColumnId,
                settings.TemplateId,
                settings.Settings.SelectMany(s => TemplateSettingViewModel(s))
                    .ToList());
        }

        /// <summary>
        /// groupId is null for top-level settings. It is set to the enclosing group's id when this
        /// is called for settings inside an array group.
        /// </summary>
        private static IEnumerable<ICalculationTemplateSettingViewModel> TemplateSettingViewModel(IHydratedCalculationTemplateSetting setting, Guid? groupId = null)
        {
            return setting.Match<IEnumerable<ICalculationTemplateSettingViewModel>>(
                expression: expression => new[]
                {
                    new ExpressionCalculationTemplateSettingViewModel
                    {
                        Key = expression.Key,
                        GroupId = groupId,
                        Expression = expression.Expression,
                        Tokens = expression.Tokens.Select(t => new PipelineReferenceViewModel(t)).ToList()
                    }
                },
                parameter: parameter => new[]
                {
                    new ParameterCalculationTemplateSettingViewModel
                    {
                        Key = parameter.Key,
                        GroupId = groupId,
                        Value = parameter.Value.Select(p => p.Value).OrNull()
                    }
                },
                column: column => new[]
                {
                    new ColumnCalculationTemplateSettingViewModel
                    {
                        Key = column.Key, 
                        GroupId = groupId,
                        ColumnId = column.Value.Select(c => c.ColumnId).OrNull(),
                        ColumnName = column.Value.Select(c => c.Name?.Value).OrNull()
                    }
                },
                @enum: @enum => new[]
                {
                    new EnumCalculationTemplateSettingViewModel
                    {
                        Key = @enum.Key,
                        GroupId = groupId,
                        Value = @enum.Value,
                    }
                },
                array: array => new[]
                {
                    new ArrayCalculationTemplateSettingViewModel(array.Key, array.Groups.Select(g => g.Id)),
                }
                .Concat(
                    array.Groups.SelectMany(g => g.SelectMany(s => TemplateSettingViewModel(s, g.Id)))));
        }
    }
}
