/*
 * Adds sets to a set list query's single SetList through the inherited AddToSetList. Its methods
 * are virtual so that variants can validate first.
 */
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Olap.Query;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.QueryBuilders {

	public class SetListQueryBuilder : AnalysisQueryBuilder {

		public SetListQueryBuilder(SetListQuery setListQuery, ICubeConnectionInfo connectionInfo) : base(setListQuery, connectionInfo) { }

		public virtual int AddSetListSet(ISet set, int index) {
			return AddToSetList(SetListQuery.SetList, set, index);
		}

		public virtual int AddSetListSets(SetList sets, int index) {
			return AddToSetList(SetListQuery.SetList, sets, index);
		}

		/// <summary>
		/// The base Query is cast here, which holds because the constructor only accepts a
		/// SetListQuery.
		/// </summary>
		protected SetListQuery SetListQuery {
			get {
				return (SetListQuery)Query;
			}
		}

	}

}
