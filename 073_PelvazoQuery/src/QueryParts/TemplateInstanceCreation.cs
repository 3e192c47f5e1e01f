/*
 * Turns the id of an expression template resource into a typed wrapper that matches the template's
 * kind. The Guid overloads read the resource and return null when it is not an expression
 * template. Otherwise they build a resource reference and pass it to the reference overload. That
 * overload wraps an ExpressionTemplateInstance in the subclass chosen by its TemplateType.
 */
namespace Pelvazo.Query.QueryParts
{
	using System;
	using GarmeFen.Core;
	using GarmeFen.Core.Localization;
	using GarmeFen.Core.Resources;

	public static class TemplateInstanceCreation
	{
		public static TypedTemplateInstance CreateTemplateInstance(this Guid id)
		{
			// This is a bit ugly. Used this path because InsecureResourceService has ResourceForRead not GetResourceFromId
			// The expression template is used to create and instantiate the instance.
			if (!(InsecureResourceService.Static.GetResourceForRead(id) is ExpressionTemplate et))
			{
				// A missing resource and a resource of another kind both end here, so callers must
				// handle null.
				return null;
			}

			return CreateTemplateInstance(new ResourceReference<ExpressionTemplate>(et.Id, null));
		}

		public static TypedTemplateInstance CreateTemplateInstance(Guid id, Guid guidOverride)
		{
			// The created instance already has its own Guid; the override replaces it, and a null
			// result skips the override.
			var instance = CreateTemplateInstance(id);
			if (instance != null)
			{
				instance.Guid = guidOverride;
			}

			return instance;
		}

		public static TypedTemplateInstance CreateTemplateInstance(ResourceReference<ExpressionTemplate> resourceReference)
		{
			var instance = new ExpressionTemplateInstance(resourceReference);

			// Numeric and Summary share one wrapper, as do Set and CalculationSet; Column uses the
			// plain base class, and any other type throws.
			return instance.TemplateType switch
			{
				TemplateType.Boolean => new BooleanTemplateInstance(instance),
				TemplateType.Numeric or TemplateType.Summary => new NumericTemplateInstance(instance),
				TemplateType.KpiPin => new KpiPinTemplateInstance(instance),
				TemplateType.Member => new MemberTemplateInstance(instance),
				TemplateType.Tuple => new TupleTemplateInstance(instance),
				TemplateType.Operator => new OperatorTemplateInstance(instance),
				TemplateType.Set or TemplateType.CalculationSet => new SetTemplateInstance(instance),
				TemplateType.Calculation => new CalculationTemplateInstance(instance),
				TemplateType.Column => new TypedTemplateInstance(instance),

				_ => throw new InvalidOperationException("Failed to create template instance: unknown template type")
			};
		}
	}
}
