/*
 * Declares the data types an enum can hold, and operations to read enums by model or pipeline and
 * to replace one.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Persistence
{
    public enum EnumType
    {
        String,
        Integer
    }

    public interface IEnumRepository
    {
        IReadOnlyList<UserEnum> GetEnums(Guid modelResourceId);
        UserEnum GetEnum(Guid sourcePipelineId);
        void UpdateEnum(Guid modelId, UserEnum userEnum);
    }

}
