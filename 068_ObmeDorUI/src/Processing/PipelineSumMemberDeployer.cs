/*
 * Deploys summing calculated members for a pipeline into a calculation folder named after the
 * pipeline. Deploy does nothing if there is no model server, if the model is warehouse-only, or if
 * a folder with the pipeline's default-culture display name already exists, so an existing folder
 * is never redeployed. Otherwise it creates the folder, fetches the pipeline's unique sum members,
 * and walks them with a dependency provider built from the same list. Each member is placed in its
 * subfolder, or under the calculated member of its parent, which is looked up in a dictionary
 * filled as the walk goes.
 */
namespace ObmeDor.UI.Processing;

using System.Collections.Generic;
using System.Threading;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Dependencies;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Query.QueryParts;

/// <summary>
/// Autofac registers one instance per lifetime scope, exposed only as IPipelineSumMemberDeployer.
/// </summary>
[InstancePerLifetimeScope(As = [typeof(IPipelineSumMemberDeployer)])]
public class PipelineSumMemberDeployer : IPipelineSumMemberDeployer
{
    private readonly IModelCubeConnectionInfoProvider cubeConnectionInfoProvider;
    private readonly ISummingPelvazoCalculatedMemberUsingNamedSetsCreator summingPelvazoCalculatedMemberUsingNamedSetsCreator;
    private readonly IPipelineSumMemberRetriever sumMemberRetriever;
    private readonly CalculationFolderDeployer calculationFolderDeployer;
    private readonly IFolderInitializer folderInitializer;
    private readonly IModelResource modelResource;
    private readonly IModelServerProvider modelServerProvider;
    private readonly IWarehouseOnlyModelJudge warehouseOnlyModelJudge;

    public PipelineSumMemberDeployer(IModelCubeConnectionInfoProvider cubeConnectionInfoProvider, ISummingPelvazoCalculatedMemberUsingNamedSetsCreator summingPelvazoCalculatedMemberUsingNamedSetsCreator, IPipelineSumMemberRetriever sumMemberRetriever, CalculationFolderDeployer calculationFolderDeployer, IFolderInitializer folderInitializer, IModelResource modelResource, IModelServerProvider modelServerProvider, IWarehouseOnlyModelJudge warehouseOnlyModelJudge)
    {
        this.cubeConnectionInfoProvider = cubeConnectionInfoProvider;
        this.summingPelvazoCalculatedMemberUsingNamedSetsCreator = summingPelvazoCalculatedMemberUsingNamedSetsCreator;
        this.sumMemberRetriever = sumMemberRetriever;
        this.calculationFolderDeployer = calculationFolderDeployer;
        this.folderInitializer = folderInitializer;
        this.modelResource = modelResource;
        this.modelServerProvider = modelServerProvider;
        this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
    }

    public void Deploy(IPipeline pipeline, CancellationToken cancellationToken)
    {
        if( this.modelServerProvider.ModelServer.OrNull() == null )
            return;

        if( this.warehouseOnlyModelJudge.IsWarehouseOnly() )
            return;

        // The folder name comes from the default-culture display name, so the same pipeline always
        // maps to the same folder whatever the current culture.
        if( !this.calculationFolderDeployer.FolderExists(new DisplayName(pipeline.Name.Display.DefaultCultureValue)) )
        {
            this.DeployDependencies(pipeline, cancellationToken);
        }
    }

    private void DeployDependencies(IPipeline pipeline, CancellationToken cancellationToken)
    {
        Folder calculationFolder = this.calculationFolderDeployer.CreateFolder(new DisplayName(pipeline.Name.Display.DefaultCultureValue));

        // The cancellation token reaches only this retrieval; the deployment steps that follow do
        // not receive it.
        IReadOnlyList<ISumMember> sumMembers = this.sumMemberRetriever.RetrieveUniqueSumMembers(pipeline, cancellationToken);

        // One deployer holding the model's cube connection is shared by every member in this run.
        SumMemberDeployer sumMemberDeployer = new SumMemberDeployer(cubeConnectionInfoProvider.GetCubeConnection(modelResource), summingPelvazoCalculatedMemberUsingNamedSetsCreator);

        ListWalker<ISumMember> walker = new ListWalker<ISumMember>(sumMembers, new SumMemberDependenciesProvider(sumMembers));

        this.DeployInDependencyOrder(walker, calculationFolder, sumMemberDeployer);

    }

    private void DeployInDependencyOrder(IWalker<ISumMember> walker, Folder rootFolder, SumMemberDeployer deployer)
    {
        // Maps each deployed member's key to its calculated member, so that later children can be
        // attached to it.
        IDictionary<MemberKey, Resource> calcMembers = new Dictionary<MemberKey, Resource>();

        walker.Iterate(sumMember =>
        {
            // A parent must already be deployed when its child is visited, otherwise the indexer
            // throws KeyNotFoundException; the walk order is expected to put parents first.
            // Members without a parent go into their subfolder or into the root folder.
            Resource parent = sumMember.Parent == null ? this.GetOrCreateSubFolder(rootFolder, sumMember.Subfolder) : calcMembers[sumMember.Parent];

            PelvazoCalculatedMember calcMember = deployer.DeployAttribute(sumMember, parent);

            // Add throws on a duplicate key, so each member key may be deployed only once per run,
            // which matches the unique retrieval above.
            calcMembers.Add(sumMember.Member, calcMember);
        });
    }

    private Resource GetOrCreateSubFolder(Folder rootFolder, string? subFolder)
    {
        // A null subfolder places members directly in the root calculation folder; otherwise the
        // folder initializer returns the subfolder under the root, ensuring it exists.
        return subFolder != null
            ? this.folderInitializer.EnsureFolderExists(subFolder, rootFolder)
            : rootFolder;
    }
}
