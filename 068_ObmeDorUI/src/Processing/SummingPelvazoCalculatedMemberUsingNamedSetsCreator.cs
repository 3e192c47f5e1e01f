/*
 * Creates and stores a calculated member that sums a list of child members of one hierarchy, using
 * the label as its name. The member is created in the repository first, so that it can be the
 * parent of a named set holding the children. The formula then sums that named set through a
 * persisted reference. With no children the formula is the constant 0 and no named set is made.
 * The member is saved again once the formula is attached.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.UI.Processing
{
  public class SummingPelvazoCalculatedMemberUsingNamedSetsCreator : ISummingPelvazoCalculatedMemberUsingNamedSetsCreator
  {
    private IResourceRepository resourceRepository;

    public SummingPelvazoCalculatedMemberUsingNamedSetsCreator(IResourceRepository resourceRepository)
    {
      this.resourceRepository = resourceRepository;
     }

    public PelvazoCalculatedMember CreateSumMemberUsingNamedSets(
      Resource parentResource,
      IReadOnlyList<string> childUniqueNames,
      string hierarchyName,
      ICubeConnectionInfo cubeConnectionInfo,
      Hierarchy parentHierarchy,
      string label)
    {
      // The member has to exist before the formula is built, because CreateFormula makes it the
      // named set's parent.
      var calculatedMember = CreatePelvazoCalculatedMember(parentResource, cubeConnectionInfo, parentHierarchy, label);
      var formula = CreateFormula(childUniqueNames, hierarchyName, cubeConnectionInfo, label, calculatedMember, parentHierarchy);
      calculatedMember.Formula.Add(formula);
      // The member was already created, so this stores the formula that was added afterwards.
      resourceRepository.SaveOrCreate(calculatedMember);
      return calculatedMember;
    }

    private IQueryPart CreateFormula(
      IReadOnlyList<string> childUniqueNames,
      string hierarchyName,
      ICubeConnectionInfo cubeConnectionInfo,
      string label,
      PelvazoCalculatedMember pelvazoCalc,
      Hierarchy parentHierarchy)
    {
      // An empty child list gives a constant 0, wrapped by the custom formula template for the
      // parent hierarchy.
      if (childUniqueNames.None())
      {
        var zeroFormulaMember = new FormulaMember(new Formula(FormulaType.Constant, new IQueryPart[1]
        {
          0.ToQueryPart()
        }));
        return SystemTemplate.CustomFormula(zeroFormulaMember, parentHierarchy);
      }
      var pelvazoNamedSet = CreateNamedSet(childUniqueNames, hierarchyName, cubeConnectionInfo, label, pelvazoCalc);
      // The set is referenced as a persisted resource, which relies on CreateNamedSet having
      // stored it already.
      var setList = new SetList((QueryPart.GetInstance(pelvazoNamedSet, ResourceReferenceType.Persisted)));
      var sum = SystemTemplate.Sum(setList);
      return QueryPart.ToSetComponent(sum);
    }

    private PelvazoCalculatedMember CreatePelvazoCalculatedMember(
      Resource parentResource,
      ICubeConnectionInfo cubeConnectionInfo,
      ISetComponent parentSetComponent,
      string label)
    {
      PelvazoCalculatedMember pelvazoCalculatedMember = new PelvazoCalculatedMember();
      pelvazoCalculatedMember.Name = new GarmeFen.Core.Localization.LocalizableString(label);
      pelvazoCalculatedMember.Connection = cubeConnectionInfo;
      pelvazoCalculatedMember.ParentSetComponent = new SerializableUnknownType<ISetComponent>(parentSetComponent);
      pelvazoCalculatedMember.Parent = parentResource;
      resourceRepository.Create(pelvazoCalculatedMember);
      return pelvazoCalculatedMember;
    }

    private PelvazoNamedSet CreateNamedSet(
      IEnumerable<string> childUniqueNames,
      string hierarchyName,
      ICubeConnectionInfo cubeConnectionInfo,
      string label,
      Resource parent)
    {
      PelvazoNamedSet pelvazoNamedSet = new PelvazoNamedSet();
      // Each unique name becomes a member of the given hierarchy, so names "A" and "B" give a set
      // list of two member sets. The set reuses the member's label as its name.
      pelvazoNamedSet.SetList = new SetList(childUniqueNames.Select(c => QueryPart.ToSet(new Member(c, hierarchyName))));
      pelvazoNamedSet.Name = new GarmeFen.Core.Localization.LocalizableString(label);
      pelvazoNamedSet.Connection = cubeConnectionInfo;
      pelvazoNamedSet.Parent = parent;
      resourceRepository.Create(pelvazoNamedSet);
      return pelvazoNamedSet;
    }
  }
}
