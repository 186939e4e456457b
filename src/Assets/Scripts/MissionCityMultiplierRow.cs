/*
 * One row of per-city reward multipliers, convertible to and from JSON. The JSON keys differ from
 * the property names. "QuantityMultiplier" maps to RenovationQuantityMultiplier and
 * "MaterialMultiplier" maps to RenovationMaterialMultiplier. Any change to a key must be made in
 * both operators, or a round trip loses that value.
 */
using WyrmTale;

public class MissionCityMultiplierRow
{
	private string id = string.Empty;

	private float renovationQuantityMultiplier = 0;
	private float renovationMaterialMultiplier = 0;
	private float consultationMultiplier = 0;
	private float cityBasedMultiplier = 0;

	public MissionCityMultiplierRow () { }

	public string ID { get { return id; } set { id = value; } }
	public float RenovationQuantityMultiplier { get { return renovationQuantityMultiplier; } set { renovationQuantityMultiplier = value; } }
	public float RenovationMaterialMultiplier { get { return renovationMaterialMultiplier; } set { renovationMaterialMultiplier = value; } }
	public float ConsultationMultiplier { get { return consultationMultiplier; } set { consultationMultiplier = value; } }
	public float CityBasedMultiplier { get { return cityBasedMultiplier; } set { cityBasedMultiplier = value; } }


	#region JSON parsing

	public static implicit operator JSON (MissionCityMultiplierRow missionCityMultiplierRow) {
		return new JSON {
			["ID"] = missionCityMultiplierRow.ID, 
			["QuantityMultiplier"] = missionCityMultiplierRow.RenovationQuantityMultiplier,
			["MaterialMultiplier"] = missionCityMultiplierRow.RenovationMaterialMultiplier,
			["ConsultationMultiplier"] = missionCityMultiplierRow.ConsultationMultiplier,
			["CityBasedMultiplier"] = missionCityMultiplierRow.CityBasedMultiplier,
		};
	}

	public static explicit operator MissionCityMultiplierRow (JSON value) {
		return new MissionCityMultiplierRow {
			ID = value.ToString ("ID"),
			RenovationQuantityMultiplier = value.ToFloat ("QuantityMultiplier"),
			RenovationMaterialMultiplier = value.ToFloat ("MaterialMultiplier"),
			ConsultationMultiplier = value.ToFloat ("ConsultationMultiplier"),
			CityBasedMultiplier = value.ToFloat ("CityBasedMultiplier"),
		};
	}

	/// <summary>
	/// Only the DEFAULT cloud storage type copies this row in through the implicit operator. For
	/// any other type, the empty JSON created above is what gets serialized.
	/// </summary>
	public string WriteJSON (string name) {
		JSON data = new JSON ();
		switch (CloudStorageDataManager.usingCouldStorageType) {
		case CloudStorageType.DEFAULT:
			{
				data = this;
				break;
			}
		}
		return data.serialized;
	}

	#endregion
}
