/*
 * Dispatches on the hydrated calculation settings interfaces in the same way as the plain
 * settings, and adds narrowing helpers that return the SQL-expression or template form when the
 * settings are of that kind. The helpers are built on Match: they map the unwanted branches to
 * null and wrap the result with MaybeEx.Maybe.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.Collections;
    using ObmeDor.CalculationTemplates;
    using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;

    public static class HydratedCalculationSettingsExtensions
    {
        public static T Match<T>(
            this IHydratedCalculationSettings settings,
            [InstantHandleAttribute] Func<IHydratedSqlExpressionCalculationSettings, T> sqlExpression,
            [InstantHandleAttribute] Func<IHydratedTimeZoneConversionSettings, T> timeZoneConversion,
            [InstantHandleAttribute] Func<IHydratedCalculationTemplateSettings, T> template)
        {
            // The cases are interface type tests tried in order, so an object that implements
            // several of these interfaces goes to the first one listed; null or any other
            // implementation throws ArgumentOutOfRangeException.
            switch (settings)
            {
                case IHydratedSqlExpressionCalculationSettings state:
                    return sqlExpression(state);
                case IHydratedTimeZoneConversionSettings state:
                    return timeZoneConversion(state);
                case IHydratedCalculationTemplateSettings state:
                    return template(state);
                default:
                    throw new ArgumentOutOfRangeException(nameof(settings));
            }
        }

        public static void Switch(
            this IHydratedCalculationSettings settings,
            [InstantHandleAttribute] Action<IHydratedSqlExpressionCalculationSettings> sqlExpression,
            [InstantHandleAttribute] Action<IHydratedTimeZoneConversionSettings> timeZoneConversion,
            [InstantHandleAttribute] Action<IHydratedCalculationTemplateSettings> template)
        {
            // Mirrors Match for actions: it returns after the single matching handler runs and
            // throws the same way.
            switch (settings)
            {
                case IHydratedSqlExpressionCalculationSettings state:
                    sqlExpression(state);
                    return;
                case IHydratedTimeZoneConversionSettings state:
                    timeZoneConversion(state);
                    return;
                case IHydratedCalculationTemplateSettings state:
                    template(state);
                    return;
                default:
                    throw new ArgumentOutOfRangeException(nameof(settings));
            }
        }

        public static Maybe<IHydratedSqlExpressionCalculationSettings> AsSqlExpression(
            this IHydratedCalculationSettings settings)
        {
            // T is inferred from the identity lambda, which lets the other branches return a bare
            // null; for time-zone or template settings, MaybeEx.Maybe is handed null.
            return MaybeEx.Maybe(settings.Match(
                    sqlExpression: ex => ex,
                    timeZoneConversion: _ => null,
                    template: _ => null));
        }

        public static Maybe<IHydratedCalculationTemplateSettings> AsCalculationTemplate(
            this IHydratedCalculationSettings settings)
        {
            // Same narrowing as AsSqlExpression, keeping only the template branch.
            return MaybeEx.Maybe(settings.Match(
                    sqlExpression: _ => null,
                    timeZoneConversion: _ => null,
                    template: ex => ex));
        }
    }
}
