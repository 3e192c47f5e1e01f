/*
 * Gives IMaterializeSourceJob a Match method that picks one of four functions by the job's source
 * kind: table, query, date settings or data entry. Match wraps the functions in a visitor and
 * calls job.Accept, which dispatches to the Visit overload for that kind. That overload calls the
 * matching function, and its result becomes Match's return value.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs;

public static class MaterializeSourceJobExtensions
{
    public static T Match<T>(
        this IMaterializeSourceJob job,
        [InstantHandle] Func<IMaterializeFromDataSourceTableLoaderSourceJob, T> table,
        [InstantHandle] Func<IMaterializeFromDataSourceQueryLoaderSourceJob, T> query,
        [InstantHandle] Func<IMaterializeFromDateSettingsLoaderSourceJob, T> date,
        [InstantHandle] Func<IMaterializeFromDataEntryLoaderSourceJob, T> dataEntry)
    {
        return job.Accept(new MaterializeSourceJobVisitor<T>(table, query, date, dataEntry));
    }

    /// <summary>
    /// Each field holds one caller-supplied function and the visitor has no other state, so one
    /// instance serves a single Match call.
    /// </summary>
    private class MaterializeSourceJobVisitor<T>
        : IMaterializeSourceJobVisitor<T>
    {
        private readonly Func<IMaterializeFromDataSourceTableLoaderSourceJob, T> _dataSourceTableLoader;
        private readonly Func<IMaterializeFromDataSourceQueryLoaderSourceJob, T> _dataSourceQueryLoader;
        private readonly Func<IMaterializeFromDateSettingsLoaderSourceJob, T> _dateSettingsLoader;
        private readonly Func<IMaterializeFromDataEntryLoaderSourceJob, T> _dataEntryLoader;

        public MaterializeSourceJobVisitor(
            Func<IMaterializeFromDataSourceTableLoaderSourceJob, T> dataSourceTableLoader,
            Func<IMaterializeFromDataSourceQueryLoaderSourceJob, T> dataSourceQueryLoader,
            Func<IMaterializeFromDateSettingsLoaderSourceJob, T> dateSettingsLoader,
            Func<IMaterializeFromDataEntryLoaderSourceJob, T> dataEntryLoader)
        {
            _dataSourceTableLoader = dataSourceTableLoader;
            _dataSourceQueryLoader = dataSourceQueryLoader;
            _dateSettingsLoader = dateSettingsLoader;
            _dataEntryLoader = dataEntryLoader;
        }

        /// <summary>
        /// Each Visit overload passes its job unchanged to the function for that kind and returns
        /// that function's result.
        /// </summary>
        public T Visit(IMaterializeFromDataSourceTableLoaderSourceJob materializeTableLoaderSourceJob)
        {
            return _dataSourceTableLoader(materializeTableLoaderSourceJob);
        }

        public T Visit(IMaterializeFromDataSourceQueryLoaderSourceJob materializeQueryLoaderSourceJob)
        {
            return _dataSourceQueryLoader(materializeQueryLoaderSourceJob);
        }

        public T Visit(IMaterializeFromDateSettingsLoaderSourceJob materializeDateSettingsLoaderSourceJob)
        {
            return _dateSettingsLoader(materializeDateSettingsLoaderSourceJob);
        }

        public T Visit(IMaterializeFromDataEntryLoaderSourceJob materializeDataEntryLoaderSourceJob)
        {
            return _dataEntryLoader(materializeDataEntryLoaderSourceJob);
        }
    }
}
