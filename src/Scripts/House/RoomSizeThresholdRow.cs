using WyrmTale;

// A row of the "Roomsizethreshold" spreadsheet: the areas under which a room type is Small, Medium and Large.
public class RoomSizeThresholdRow
{
	public string Room { get; set; } = string.Empty;
	public int[] Sizes { get; set; } = new int[3];

	public static explicit operator RoomSizeThresholdRow(JSON value)
	{
		return new RoomSizeThresholdRow
		{
			Room = value.ToString("Room"),
			Sizes = new int[] { value.ToInt("Small"), value.ToInt("Medium"), value.ToInt("Large") }
		};
	}
}
