using System.Collections.ObjectModel;
using System.Collections.Generic;
using UnityEngine;

public class DefinitionFileData<T>
{

	/// <summary>
	/// Create a read only version of our given list, hence ReadOnlyCollection Entries
	/// </summary>
	public ReadOnlyCollection<T> Entries { get; private set; }

	public long UpdateTimestamp { get; private set; }

	public string RawData { get; private set; }

	public DefinitionFileData(List<T> entries, long updateTimestamp, string rawData)
	{
		// ReadOnlyCollection wraps the given list without copying it, so later changes to that
		// list still show through Entries.
		Entries = new ReadOnlyCollection<T>(entries);
		UpdateTimestamp = updateTimestamp;
		RawData = rawData;
	}

}
