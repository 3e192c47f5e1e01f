/*
 * Declares read-only views of catalogs, cubes, display folders and actions, plus a numbering of
 * axes and a cell-set contract with cells reached by position.
 */
using System;
using System.Collections.Generic;
using Microsoft.AnalysisServices.AdomdClient;
using Pelvazo.Query.UI.DimensionTree;

namespace Pelvazo.CubeModel
{
    public interface IPelvazoCatalog
    {
        string Name { get;  }
        string Caption { get; }
    }

    public interface IPelvazoCube
    {
        string Name { get;}
        string Caption { get; }
        CubeType Type { get; }
    }
    public interface IPelvazoDisplayFolder
    {
        DisplayFolderType DisplayFolderType { get;}
        string ParentUniqueName { get; }
        string Path { get;  }
        string UniqueIdentifier { get;  }
        string Caption { get; }
        string MeasureGroup { get; }
    }
    public interface IPelvazoAction
    {
        string Name { get; }
        string Caption { get;  }
        string Description { get;  }
        /// <summary>
        /// ActionTypes is a flags enum, so this value may combine kinds; for example, Url | Html is
        /// 3.
        /// </summary>
        Pelvazo.Olap.Adomd.ActionTypes ActionType { get;  }
        string Content { get;  }
    }
    /// <summary>
    /// Explicit values 0, 1 and 2 keep each axis's integer fixed.
    /// </summary>
    public enum AxisIndex
    {        
        XAxis = 0,
        YAxis = 1,
        SlicerAxis = 2
    }
    /// <summary>
    /// Cells are reached by row, then column; Clone returns a separate IPelvazoCellSet.
    /// </summary>
    public interface IPelvazoCellSet
    {
        List<PelvazoAxis> Axes { get; }
        PelvazoCell this[int row, int col] { get; }
        PelvazoCell[][] Cells { get; }
        /// <summary>
        /// AxesReturned is the only property with a setter; every other property is get-only.
        /// </summary>
        int AxesReturned { get; set; }
        IPelvazoCellSet Clone();
    }
}
