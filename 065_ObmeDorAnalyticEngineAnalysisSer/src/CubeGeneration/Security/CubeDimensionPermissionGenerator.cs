using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Security;
using ObmeDor.CubeModel;
using ObmeDor.Core.Security;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration.Security;

/// <summary>
/// Registered as a single shared instance, so it keeps no per-call state; the only field is the
/// identifiers generator set once in the constructor.
/// </summary>
[SingleInstance(As = new[] { typeof(ICubeDimensionPermissionGenerator) })]
internal class CubeDimensionPermissionGenerator : ICubeDimensionPermissionGenerator
{
    private IAnalysisServicesCubeIdentifiersGenerator _identifiersGenerator;

    public CubeDimensionPermissionGenerator(
        IAnalysisServicesCubeIdentifiersGenerator identifiersGenerator)
    {
        _identifiersGenerator = identifiersGenerator;
    }

    // Every dimension permission grants read on the dimension itself; only the attribute
    // permissions differ by kind. Allow yields null, filtered yields one allowed set, deny yields
    // the unknown member only.
    public CubeDimensionPermission Generate(
        ICubeDimensionPermission permission,
        CubeDimension cubeDimension)
    {
        return new CubeDimensionPermission
        {
            CubeDimensionId = _identifiersGenerator.SanitizeCubeDimensionId(permission.CubeDimensionId),
            Read = ReadAccess.Allowed,
            AttributePermissions = permission.Match(
                allow => AllowPermissions(),
                allowFiltered => AllowFilteredPermissions(allowFiltered),
                deny => DenyPermissions(cubeDimension))
        };
    }

    // Picks the single attribute marked as security, else the key attribute. SingleOrDefault
    // throws if more than one attribute is marked as security.
    private AttributePermission[] DenyPermissions(
        CubeDimension cubeDimension)
    {
        //if we want to deny they should still be able to see cube
        //but only see the unknown member on attribute
        //this gets a bit tricky
        //we want the same attribute as the current cube dimension uses
        //so we have to get that from the cube dim.  
        var securityAttribute = cubeDimension.Dimension.Attributes
            .SingleOrDefault(a => a.AttributeDisplayType == AttributeDisplayType.Security)
            ?? cubeDimension.Dimension.KeyAttribute;
        // Visual totals stay off here, so totals over a denied dimension are not recomputed from
        // the unknown member.
        var permission = new AttributePermission
        {
            AttributeId = _identifiersGenerator.SanitizeDimensionAttributeId(securityAttribute.Id),
            AllowedSet = GenerateUnknownMemberMdx(cubeDimension, securityAttribute),
            //if this is not 0 it means that the intersection of one of the
            //measures and the denied attribute will change the result of the
            //measure.  In other words, if subassembly is not visual totals sales
            //might be equal from country = n. america to subassembly
            //but visual totals would make subassembly = unknown then
            //country = north america
            VisualTotals = "0"
        };
        return [permission];
    }

    // Builds a one-member set such as { [Product].[Size].[Unknown] }, using sanitized names so
    // brackets in names can't break the MDX.
    private string GenerateUnknownMemberMdx(
        CubeDimension cubeDimension,
        DimensionAttribute securityAttribute)
    {
        return $"{{ [{_identifiersGenerator.SanitizeCubeDimensionName(cubeDimension.Name)}].[{_identifiersGenerator.SanitizeDimensionAttributeName(securityAttribute.Name)}].[Unknown] }}";
    }

    // Must stay null rather than an empty array, since an empty array would not mean "no
    // filtering".
    private static AttributePermission[]? AllowPermissions()
    {
        //null is the way to state that no filtering will take place on this dimension
        //this means everything is allowed to be viewed.  
        //this prevents us from having to enumerate all possible members to allow anything
        return null;
    }

    // Always returns exactly one attribute permission. FilterMembers are joined verbatim, so each
    // entry must already be valid MDX; an empty list gives "{  }", an empty allowed set.
    private AttributePermission[] AllowFilteredPermissions(
        AllowFilteredAccessCubeDimensionPermission permission)
    {
        var attributePermissions = new[]
        {
            new AttributePermission
            {
                //in other words, visual totals Y = 1
                //this is psecative from the user's standpoint because, for example
                //if the user is restricting their measure to a subset of countries
                //and does so by filtering them by country name, all the other
                //country names are still visible, the measures just aren't
                //this makes sense over in SSMS because thats literal mdx
                //but in the UI it doesn't feel right.  This measure, forms,
                //will always be restricted for that user down only the countries
                //they are allowed to see.  Even if the document says no visual
                //totals.  Thus, having a Q/A where we set this to true if the user
                //always expects their totals to be restricted at all times.
                VisualTotals = permission.FilterMeasures ? "1" : "0",
                AttributeId = _identifiersGenerator.SanitizeDimensionAttributeId(permission.AttributeId),
                //this is a set of mdx members, similar to 
                //[product].[size].[all],700,800
                //we don't need size since that is the dimension name and it is existing
                //here based on the attribute we pass to match
                AllowedSet = "{ " + string.Join(", ",
                    permission.FilterMembers) + " }"
            }
        };

        return attributePermissions;
    }
}
