using Ralmezo.OTS.Common.Enums.Trading;
using System;

namespace Ralmezo.OTS.Excel.Client.Forms
{
	/// <summary>
	/// Immutable. Every property is get-only and set only by a constructor.
	/// </summary>
	public class SymbolDetailsDto
	{
		public SymbolDetailsDto(Guid venueId, SymbolType symbolType, DateTime? expiration, string baseAsset, string quoteAsset, int priceScale, int quantityScale, decimal minPriceIncrement, decimal roundLot, decimal minQuantity, decimal maxQuantity)
		{
			VenueId = venueId;
			SymbolType = symbolType;
			Expiration = expiration;
			// Assets must never be null. Callers of this constructor get an ArgumentNullException
			// before any value is stored.
			BaseAsset = baseAsset ?? throw new ArgumentNullException(nameof(baseAsset));
			QuoteAsset = quoteAsset ?? throw new ArgumentNullException(nameof(quoteAsset));
			PriceScale = priceScale;
			QuantityScale = quantityScale;
			MinPriceIncrement = minPriceIncrement;
			RoundLot = roundLot;
			MinQuantity = minQuantity;
			MaxQuantity = maxQuantity;
		}

		/// <summary>
		/// Fallback for a venue with no known symbol details: assets stay empty, SymbolType takes
		/// its default value and Expiration is null.
		/// </summary>
		public SymbolDetailsDto(Guid venueId)
		{
			VenueId = venueId;
			SymbolType = default;
			Expiration = null;
			BaseAsset = string.Empty;
			QuoteAsset = string.Empty;
			PriceScale = 8; // Default to 8 decimal places for price
			QuantityScale = 8; // Default to 8 decimal places for quantity
			MinPriceIncrement = 0.01m; // Default to 0.01 for minimum price increment
			RoundLot = 100; // Default to 100 for round lot
			// This equals one step at QuantityScale 8 (10^-8), the smallest quantity that scale
			// can express, so the two should change together.
			MinQuantity = 0.00000001m; // Default to 0.00000001 for minimum quantity
			MaxQuantity = 1000000; // Default to 1,000,000 for maximum quantity
		}

		public Guid VenueId { get; }
		public SymbolType SymbolType { get; }
		public DateTime? Expiration { get; }
		public string BaseAsset { get; }
		public string QuoteAsset { get; }
		public int PriceScale { get; }
		public int QuantityScale { get; }
		public decimal MinPriceIncrement { get; }
		public decimal RoundLot { get; }
		public decimal MinQuantity { get; }
		public decimal MaxQuantity { get; }
	}
}
