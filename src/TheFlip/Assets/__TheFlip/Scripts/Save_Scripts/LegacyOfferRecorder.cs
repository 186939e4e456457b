using System.Collections.Generic;
using WyrmTale;

namespace AssemblyCSharp
{
	// The offers a house received in earlier listings, newest first.
	public class LegacyOfferRecorder
	{
		public int NeighborhoodID = -1;
		public int HouseID = -1;
		public List<Offer> legacyOffers = new List<Offer>();

		public static implicit operator JSON(LegacyOfferRecorder recorder)
		{
			return new JSON
			{
				["neighborhoodID"] = recorder.NeighborhoodID,
				["houseID"] = recorder.HouseID,
				["legacyOffers"] = recorder.legacyOffers.ConvertAll(x => (JSON)x)
			};
		}

		public static explicit operator LegacyOfferRecorder(JSON value)
		{
			LegacyOfferRecorder result = new LegacyOfferRecorder { NeighborhoodID = value.ToInt("neighborhoodID"), HouseID = value.ToInt("houseID") };
			foreach (JSON offer in value.ToArray<JSON>("legacyOffers"))
			{
				result.legacyOffers.Add((Offer)offer);
			}
			return result;
		}
	}
}
