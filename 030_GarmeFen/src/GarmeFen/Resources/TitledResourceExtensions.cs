/*
 * Diagnoses a resource's title content for validation and tags findings with the title-content
 * relationship; a null title gives an empty sequence rather than a null reference.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Diagnosis;
using GarmeFen.Resources.RichTextObjects;
using Pelvazo.Query.Diagnosis;

namespace GarmeFen.Resources
{
  public static class TitledResourceExtensions
  {
    public static IEnumerable<ResourceDiagnosis> DiagnoseTitle(this IHasTitle titledResource)
    {
      return titledResource.Title == null
        ? Array.Empty<ResourceDiagnosis>()
        : titledResource.Title.ResourceForRead.DiagnoseForValidation(MissingResourceRelationship.ResourceTitleContent);
    }
  }
}
