/*
 * Builds the slicer print view model. The slicer's slice groups are refreshed first, then each
 * group yields one item with a heading and a caption of its selected slices, in group order. The
 * view model classes are plain holders whose item list starts empty, never null.
 */
using System.Collections.Generic;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.Slicers;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Portal.Printing.Resources.Slicers
{
    public class SlicerPrintViewModelBuilder : ISlicerPrintViewModelBuilder
    {
        private Slicer _slicer;
        private ICubeDefinition _cubeDefinition;
        private ISlicerSliceGroupUpdater _updater;

        public SlicerPrintViewModelBuilder(Slicer slicer, ICubeDefinition cubeDefinition, ISlicerSliceGroupUpdater updater)
        {
            _slicer = slicer;
            _cubeDefinition = cubeDefinition;
            _updater = updater;
        }

        public SlicerPrintViewModel Build()
        {
            // Updating comes first, so the SliceGroups enumerated below are the refreshed ones.
            _updater.UpdateAll(_slicer);

            // A single set query, for the cube's connection key, is shared by every group's
            // heading and caption.
            var setQueryForCube = _slicer.GetAvailableSetQuery(_cubeDefinition.ConnectionKey);
            var slicerPrintViewModel = new SlicerPrintViewModel();
            foreach (var group in _slicer.SliceGroups)
            {
                slicerPrintViewModel.SlicerItems.Add(new SlicerItemViewModel
                {
                    Heading = (SliceGroupTitleBuilder.BuildTitle(group, setQueryForCube, _cubeDefinition)),
                    Caption = (group.GetSelectedSlicesCaption(_cubeDefinition, setQueryForCube, new SliceCaptionGenerator(_slicer, _cubeDefinition, _slicer.Connection, setQueryForCube)))
                });
            }
            return slicerPrintViewModel;
        }
    }

    public class SlicerItemViewModel
    {
        public string Heading;
        public string Caption;
    }

    public class SlicerPrintViewModel
    {
        public List<SlicerItemViewModel> SlicerItems = new List<SlicerItemViewModel>();
    }
}
