/// <summary>
/// Pairs a material name with a dilapidation value, both stored as strings, and converts the pair
/// to and from a WyrmTale JSON object. WriteJSON serializes that object only when the shared cloud
/// storage type is OriginalJSON.
/// </summary>
public class DilapidationToMaterialRow
{
	string material = string.Empty;
	string dilapidation = string.Empty;

	public DilapidationToMaterialRow()
	{
	}

	public static implicit operator WyrmTale.JSON(DilapidationToMaterialRow dilapidationToMaterialRow)
	{
		// The short keys are "M" for material and "D" for dilapidation, and the explicit
		// conversion below reads the same keys.
		return new WyrmTale.JSON { ["M"] = dilapidationToMaterialRow.Material, ["D"] = dilapidationToMaterialRow.Dilapidation };
	}

	public static explicit operator DilapidationToMaterialRow(WyrmTale.JSON value)
	{
		return new DilapidationToMaterialRow() { Material = value.ToString("M"), Dilapidation = value.ToString("D") };
	}
	
	public string WriteJSON(string name)
	{
		WyrmTale.JSON serial = new WyrmTale.JSON();
		// Other storage types leave serial as constructed, and the name argument is unused.
		switch(CloudStorageDataManager.usingCouldStorageType)
		{
		case CloudStorageType.OriginalJSON:
			serial = this;
			break;
		}
		return serial.serialized;
	}

	public string Dilapidation
	{
		get { return dilapidation; }
		set { dilapidation = value; }
	}

	public string Material
	{
		get { return material; }
		set { material = value; }
	}
}
