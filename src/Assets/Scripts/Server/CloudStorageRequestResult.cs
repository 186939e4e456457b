public enum CloudStorageRequestResult
{
	FacebookNotLoggedIn,
	GameCenterNotLoggedIn
}
