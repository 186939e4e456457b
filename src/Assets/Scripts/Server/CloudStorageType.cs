// Where the game keeps its saved data; each row/profile's WriteJSON fills only for the kind it was written for.
public enum CloudStorageType
{
	None,
	Server,
	Local,
	local,
	WYRMTALE,
	OriginalJSON,
	DEFAULT,
	JSONDotNet,
	PlayFab,
	S3
}
