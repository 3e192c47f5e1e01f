/*
 * Persists user enums as one EnumStore row per member, tagged with the source pipeline id, model
 * id and data type name. Reads group the rows back into UserEnum objects by pipeline id.
 * UpdateEnum replaces all rows for a pipeline. Each method opens its own context and disposes it
 * on return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.Sql;

namespace GarmeFen.Core.Persistence;

public class EnumRepository : IEnumRepository
{
    private readonly ZentaRelConnector _ZentaRelConnector;

    public EnumRepository(ZentaRelConnector sqlConnector)
    {
        _ZentaRelConnector = sqlConnector;
    }

    public IReadOnlyList<UserEnum> GetEnums(Guid modelResourceId)
    {
        using var context = _ZentaRelConnector.FetchContext();
        // One UserEnum per distinct SourcePipelineId; e.g. five rows spread over two pipeline ids
        // yield two enums.
        return context.EnumStore
            .Where(@enum => @enum.ModelResourceId == modelResourceId)
            .GroupBy(@enum => @enum.SourcePipelineId)
            .Select(groupedEnum => CreateEnum(groupedEnum.Key, groupedEnum.ToList()))
            .ToList();
    }

    public UserEnum GetEnum(Guid sourcePipelineId)
    {
        using var context = _ZentaRelConnector.FetchContext();
        // If no rows match the id, CreateEnum receives an empty list and its Single call throws.
        return CreateEnum(sourcePipelineId,context.EnumStore.Where(@enum=>@enum.SourcePipelineId == sourcePipelineId).ToList());
    }

    public void UpdateEnum(Guid modelId, UserEnum userEnum)
    {
        using var context = _ZentaRelConnector.FetchContext();

        //Technically there should only 1 per pipelineId, so replace using bulk operations
        context.EnumStore.DeleteAllOnSubmit(context.EnumStore.Where(e=> e.SourcePipelineId == userEnum.SourcePipelineId));
        // The delete and insert are only queued; SubmitChanges applies both together. DataType is
        // stored as its name, which ToEnumType parses back.
        context.EnumStore.InsertAllOnSubmit(userEnum.Members.Select(row => new Sql.EnumStore
        {
            SourcePipelineId = userEnum.SourcePipelineId,
            EnumDataType = userEnum.DataType.ToString(),
            EnumValue = row.Value,
            EnumCaption = row.Caption,
            ModelResourceId = modelId
        }));
        context.SubmitChanges();
    }

    private static UserEnum CreateEnum(Guid pipelineId, IReadOnlyList<EnumStore> enums)
    {
        // All rows of one pipeline must share a single data type; Single throws when they disagree
        // or when there are none.
        var enumType = enums.Select(member => ToEnumType(member.EnumDataType)).Distinct().Single();
        return new UserEnum(pipelineId, enumType, enums.Select(@enum => new UserEnumMember(@enum.EnumValue, @enum.EnumCaption)).ToList());
    }


    private static EnumType ToEnumType(string enumType)
    {
        // Only the exact names "String" and "Integer" parse; any other stored text throws.
        return enumType switch
        {
            "String" => EnumType.String,
            "Integer" => EnumType.Integer,
            _ => throw new ArgumentOutOfRangeException(nameof(enumType))
        };
    }
}
