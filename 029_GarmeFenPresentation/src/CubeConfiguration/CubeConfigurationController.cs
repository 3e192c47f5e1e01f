/*
 * Sits between a cube configuration view state and a client. It reads the cube's structure tree
 * through a structure provider, converts the cube's perspectives into client form for display, and
 * writes an edited client state back onto the cube. UpdateState rebuilds the perspectives from the
 * client's list against the connection's cube definition, then copies the default perspective id
 * and the date key format. EnsurePerspectivesPopulated hands the creation of a starting
 * perspective to the populator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Connections;

namespace GarmeFen.Presentation.CubeConfiguration
{
    public class CubeConfigurationController
    {
        private ICubeConfigurationViewState _viewState;
        private ICubeStructureProvider _cubeStructureProvider;
        private IPerspectiveConverter _perspectiveConverter;
        private IPerspectivePopulator _perspectivePopulator;

        public CubeConfigurationController(
            ICubeConfigurationViewState viewState,
            ICubeStructureProvider cubeStructureProvider,
            IPerspectiveConverter perspectiveConverter,
            IPerspectivePopulator perspectivePopulator)
        {
            _viewState = viewState;
            _cubeStructureProvider = cubeStructureProvider;
            _perspectiveConverter = perspectiveConverter;
            _perspectivePopulator = perspectivePopulator;
        }

        public CubeItem GetCubeRoot()
        {
            var cube = _viewState.Cube;
            // The root is looked up through the cube's connection.
            var cubeItem = _cubeStructureProvider.GetRootCubeItem(cube.Connection);
            return cubeItem;
        }

        public IEnumerable<CubeItem> GetCubeChildren(string nodeId)
        {
            // Children are looked up by node id alone, with no reference to the cube or its
            // connection.
            var cubeItems = _cubeStructureProvider.GetChildren(nodeId);
            return cubeItems;
        }

        public IEnumerable<ClientPerspective> BuildClientPerspectives()
        {
            // Select is lazy, so conversion runs on enumeration, against whatever perspectives the
            // cube holds at that time.
            return _viewState.Cube.Perspectives.Select(_perspectiveConverter.BuildClientPerspective);
        }

        public void UpdateState(ClientState clientState)
        {
            if (clientState == null)
            {
                throw new ArgumentNullException(nameof(clientState));
            }

            if (clientState.Perspectives == null)
            {
                throw new ArgumentException("clientState must contain perspectives", nameof(clientState));
            }

            // Without a connection there is no cube definition to convert against. In that case
            // the perspectives are left as they are, but the two settings below are still applied.
            if (_viewState.Cube.Connection != null)
            {
                var cubeDef = CubeDefinitionFactory.GetCubeDef(_viewState.Cube.Connection);
                // The cube definition is fetched once, and every client perspective is converted
                // against it.
                _viewState.Cube.Perspectives.Init(clientState.Perspectives.Select(pc => _perspectiveConverter.BuildServerPerspective(pc, cubeDef)));
            }
            _viewState.Cube.DefaultPerspectiveId = clientState.DefaultPerspectiveId;
            _viewState.Cube.DateDimensionKeyFormat = clientState.DateDimensionKeyFormat;
        }

        public void EnsurePerspectivesPopulated()
        {
            _perspectivePopulator.EnsurePerspectivesPopulated(_viewState.Cube);
        }
    }
}
