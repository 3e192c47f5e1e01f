/*
 * Holds table descriptions keyed by their TableId, so a description can be fetched by id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;


using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.DataSource.Schema;

namespace ObmeDor.Core.Source;

public class SourceTableDescriptionCollection : KeyedCollection<VirtualTableId, SourceTableDescription> {

	public SourceTableDescriptionCollection() {
		
	}

	public SourceTableDescriptionCollection(IEnumerable<SourceTableDescription> tableDescriptions) {
		// Each item goes through Add, so a repeated TableId throws.
		tableDescriptions.ForEach(this.Add);
	}

	protected override VirtualTableId GetKeyForItem(SourceTableDescription item) => item.TableId;
	
}
