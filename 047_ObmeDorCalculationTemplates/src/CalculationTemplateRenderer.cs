/*
 * Parses a calculation template's Liquid text on each call and renders it with the given variables
 * under the current culture. Liquid errors are logged with the template id, then replaced by a
 * RenderingCalculationTemplateException.
 */
using System.Globalization;
using DotLiquid;
using DotLiquid.Exceptions;
using Serilog;
using Pelvazo.Collections;

namespace ObmeDor.CalculationTemplates;

public interface ICalculationTemplateRenderer
{
    string Render(ICalculationTemplate template, TemplateVariables variables);
}

public class CalculationTemplateRenderer : ICalculationTemplateRenderer
{
    public string Render(ICalculationTemplate template, TemplateVariables variables)
    {
        try
        {
            var liquidTemplate =
                DotLiquid.Template.Parse(template.Value);
            // Rethrow makes template errors throw instead of being written into the output, so the
            // catch below receives them.
            return liquidTemplate.Render(new RenderParameters(CultureInfo.CurrentCulture)
            {
                ErrorsOutputMode = ErrorsOutputMode.Rethrow, LocalVariables = variables.ToHash()
            });
        }
        catch (LiquidException e)
        {
            Log.Error(e, "Failed to render calculation template {TemplateId}", template.Id.Value);
            throw new RenderingCalculationTemplateException("Unable to render calculation template " + template.Id.Value);
        }
    }
}
