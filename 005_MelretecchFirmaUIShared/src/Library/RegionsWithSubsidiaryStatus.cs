namespace Melretec.ch.Firma.UI.Shared.Library {
	/// <summary>
	/// Class to carry data about the status of regions with subsidiaries.
	/// </summary>
	/// <param name="regionName"></param>
	/// <param name="hasSubsidiary"></param>
	public class RegionsWithSubsidiaryStatus(string regionName, bool hasSubsidiary) {
		/// <summary>
		/// Immutable pair; both values are fixed at construction and carry no link to the region
		/// object itself.
		/// </summary>
		public string RegionName { get; } = regionName;
		public bool HasSubsidiary { get; } = hasSubsidiary;
	}
}
