/*
 * Builds the client editors for the parameterized template instances found in a set of query
 * parts. For each instance it walks the configured resource template fields and looks up the
 * matching expression field. It then picks an editor class from the field type and, for non-string
 * input, from the configured control type. Fields that yield no editor produce null and are
 * filtered out. The class is registered as a single instance under IClientParameterFactory.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Resources.Query;
using Pelvazo.Collections;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryParameters.SimpleParameters
{
   [SingleInstance(As = new []{ typeof(IClientParameterFactory) })]
   public class ClientParameterFactory : IClientParameterFactory
   {
      public IEnumerable<ClientParameter> Create(IEnumerable<IQueryPart> queryParts)
      {
         // One client editor per supported field of every parameterized template instance in the
         // given parts.
         // 073's finder: a template instance none of whose fields gets an editor below adds nothing (NotNull).
         return QueryParameterFinder.FindParameterizedTemplateInstances(queryParts).SelectMany(GetClientParameters);
      }

      private static IEnumerable<ClientParameter> GetClientParameters(TypedTemplateInstance typedTemplateInstance)
      {
         // Each entry pairs a field key with its configuration: caption, description, range and
         // control type.
         return typedTemplateInstance.ResourceTemplateFields.Select(resourceTemplateField =>
               CreateClientParameterForField(typedTemplateInstance, resourceTemplateField.Key, resourceTemplateField.Value))
            .NotNull();
      }

      private static ClientParameter CreateClientParameterForField(TypedTemplateInstance typedTemplateInstance, string fieldKey, ResourceTemplateField parameterConfig)
      {
         // A null result means no matching field, and no editor is made for this key.
         var expressionTemplateField = typedTemplateInstance.GetFieldOrClosestMatch(fieldKey);
         if (expressionTemplateField != null)
         {
            switch (expressionTemplateField.FieldType)
            {
               case FieldType.AutoSelectInputField:
                  // The current instance value is used only when it is a bool. Any other value,
                  // including null, starts the box unchecked.
                  return new CheckBoxClientParameter(typedTemplateInstance.Guid, fieldKey, parameterConfig.Name.Value, parameterConfig.Description.Value, (typedTemplateInstance.GetInstanceValue(fieldKey) as bool?) ?? false);
               case FieldType.InputField:
               case FieldType.AbstractInputField:
                  // String input always gets a text box, whatever control type the configuration
                  // names. Other input types go on to the control-type switch.
                  if (expressionTemplateField.UserInputFieldType == UserInputType.String)
                  {
                     return new TextBoxClientParameter(typedTemplateInstance.Guid, fieldKey, parameterConfig.Name.Value, parameterConfig.Description.Value,
                        typedTemplateInstance.GetInstanceValue(fieldKey) as string);
                  }
                  switch (parameterConfig.UserInputType)
                  {
                     case ResourceTemplateFieldUserInputControlType.SpinEdit:
                        // A missing Minimum or Maximum becomes 0, so an unconfigured range is 0 to
                        // 0. The last argument is true for Integer and UnsignedInteger input only.
                        return new SpinEditClientParameter(
                           typedTemplateInstance.Guid,
                           fieldKey, 
                           parameterConfig.Name.Value, 
                           parameterConfig.Description.Value, 
                           TemplateInstanceEditor.GetInitialDouble(typedTemplateInstance, fieldKey), 
                           parameterConfig.Minimum ?? 0, 
                           parameterConfig.Maximum ?? 0,
                           expressionTemplateField.UserInputFieldType == UserInputType.Integer || expressionTemplateField.UserInputFieldType == UserInputType.UnsignedInteger);
                     case ResourceTemplateFieldUserInputControlType.Slider:
                        return new SliderClientParameter(
                           typedTemplateInstance.Guid, 
                           fieldKey, 
                           parameterConfig.Name.Value, 
                           parameterConfig.Description.Value, 
                           TemplateInstanceEditor.GetInitialDouble(typedTemplateInstance, fieldKey), 
                           parameterConfig.Minimum ?? 0, 
                           parameterConfig.Maximum ?? 0,
                           expressionTemplateField.UserInputFieldType == UserInputType.Integer || expressionTemplateField.UserInputFieldType == UserInputType.UnsignedInteger);
                  }
                  // Non-string input whose control type is neither SpinEdit nor Slider breaks out
                  // here and gets no editor.
                  break;
               case FieldType.ItemDrivenInputField:
                  // The current value is converted with ToString; a null instance value is passed
                  // on as null.
                  return new DropDownClientParameter(typedTemplateInstance.Guid, fieldKey, parameterConfig.Name.Value, parameterConfig.Description.Value, expressionTemplateField.FieldItems, typedTemplateInstance.GetInstanceValue(fieldKey)?.ToString());
            }
         }
         // Also reached for field types not handled by the switch.
         return null;
      }
   }
}
