/*
 * Wraps another relationship name generator so that a new cube relationship reuses the name most
 * often given to matching cube relationships across every pipeline in the model. If there is no
 * match, it falls back to the inner generator's name. Either way, the chosen default-culture value
 * is made unique against the existing names. Flexible relationships go straight to the inner
 * generator.
 */
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Workers;

namespace ObmeDor.Core.DomainModel.Pipelines;

public class ExistingCubeRelationshipNameMatchingRelationshipNameGenerator : 
    IRelationshipNameGenerator
{
    private IReadOnlyModel model;
    private IRelationshipNameGenerator innerNameGenerator;
    private ICubeRelationshipMatchFinder cubeRelationshipMatchFinder;
    private IUniqueNameGenerator uniqueNameGenerator;
    
    public ExistingCubeRelationshipNameMatchingRelationshipNameGenerator(
        IReadOnlyModel model,
        IRelationshipNameGenerator innerNameGenerator,
        ICubeRelationshipMatchFinder cubeRelationshipMatchFinder, IUniqueNameGenerator uniqueNameGenerator)
    {
        this.model = model;
        this.innerNameGenerator = innerNameGenerator;
        this.cubeRelationshipMatchFinder = cubeRelationshipMatchFinder;
        this.uniqueNameGenerator = uniqueNameGenerator;
    }
        
    public LocalizableString GenerateRelationshipName(ICubeRelationship relationship, IEnumerable<string> existingNames)
    {
        // Built once and shared by the inner generator and the uniqueness step.
        var existingNamesAsList = existingNames.ToHashSet();
        var names = GetNamesInDescendingOrder(cubeRelationshipMatchFinder.FindRelationshipsWithSameColumnsAndPrimaryKey
            (relationship, model.AllPipelines.SelectMany(p => p.CubeRelationships)));
        
        // The inner generator is called only when no matching name exists. For example, matches
        // named "Customer", "Customer" and "Client" give "Customer", which is then made unique
        // against existingNames. Only the default-culture value survives in the returned string.
        return new LocalizableString(uniqueNameGenerator.MakeUniqueWithSpaces(names.FirstOrDefault()?.DefaultCultureValue ?? 
                                                  innerNameGenerator.GenerateRelationshipName(relationship, existingNamesAsList).DefaultCultureValue, existingNamesAsList));
    }

    public LocalizableString GenerateRelationshipName(IFlexibleRelationship relationship,
        IEnumerable<string> existingNames)
    {
        return innerNameGenerator.GenerateRelationshipName(relationship, existingNames);
    }

    /// <summary>
    /// Groups by default-culture value, most frequent first. The LINQ ordering is stable, so tied
    /// groups keep first-seen order, and each group is represented by its first relationship's
    /// name.
    /// </summary>
    private static IList<LocalizableString> GetNamesInDescendingOrder(IEnumerable<IRelationship> relationships)
    {
        return relationships
            .GroupBy(r => r.Name.DefaultCultureValue)
            .OrderByDescending(g => g.Count())
            .Select(g => g.First().Name)
            .ToList();
    }
}
