namespace Melretec.ch.Firma.UI.Shared.Library {
	/// <summary>
	/// Class to hold the data for a subsidiary line, which consists of the region name, product name,
	/// planned delivery and price.
	/// </summary>
	public class SubsidiaryLine {
		/// <summary>
		/// All fields are preformatted text for display, so delivery and price are never numbers
		/// here and start empty rather than null.
		/// </summary>
		public string RegionName { get; set; } = string.Empty;
		public string ProductName { get; set; } = string.Empty;
		public string PlannedDelivery { get; set; } = string.Empty;
		public string Price { get; set; } = string.Empty;
	}
}
