/*
 * Converts entity-recognition category settings between a UI record and the domain model, in both
 * directions. Each category and tag value goes through ConvertByName into the matching enum type
 * on the other side. The four tag lists are projected element by element and copied into new
 * lists, so order and duplicates carry over.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.UI.Models.Step.Rest;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Step.Rest;

[UsedInTypeScript]
public record EntityRecognitionCategoryViewModel( EntityViewModelCategory Category, IReadOnlyList<NumericEntityViewModelTag> NumericTags,
  IReadOnlyList<TemporalEntityViewModelTag> TemporalTags, IReadOnlyList<EventEntityViewModelTag> EventTags,
  IReadOnlyList<LocationEntityViewModelTag> LocationTags );

public static class EntityRecognitionCategoryViewModelExtensions
{
  /// <summary>
  /// Each list goes through Select before ToList, so a null tag list in the record throws
  /// ArgumentNullException instead of producing an empty list.
  /// </summary>
  public static EntityCategoryModel ToDomainModel( this EntityRecognitionCategoryViewModel categoryModel )
    => new EntityCategoryModel( categoryModel.Category.ConvertByName<EntityCategory>(),
      categoryModel.NumericTags.Select( category => category.ConvertByName<NumericEntityTag>() ).ToList(),
      categoryModel.TemporalTags.Select( category => category.ConvertByName<TemporalEntityTag>() ).ToList(),
      categoryModel.EventTags.Select( category => category.ConvertByName<EventEntityTag>() ).ToList(),
      categoryModel.LocationTags.Select( category => category.ConvertByName<LocationEntityTag>() ).ToList() );

  public static EntityRecognitionCategoryViewModel ToViewModel( this EntityCategoryModel categoryModel )
    => new EntityRecognitionCategoryViewModel( categoryModel.Category.ConvertByName<EntityViewModelCategory>(),
      categoryModel.NumericTags.Select( category => category.ConvertByName<NumericEntityViewModelTag>() ).ToList(),
      categoryModel.TemporalTags.Select( category => category.ConvertByName<TemporalEntityViewModelTag>() ).ToList(),
      categoryModel.EventTags.Select( category => category.ConvertByName<EventEntityViewModelTag>() ).ToList(),
      categoryModel.LocationTags.Select( category => category.ConvertByName<LocationEntityViewModelTag>() )
        .ToList() );
}
