public enum HFServerCallType
{
	OAuth,
	Token,
	Login,
	UserAccountInfo,
	LinkFacebook,
	UnlinkFacebook,
	ReturnFriends,
	ReturnUserData,
	ReturnCombinedUserInfo,
	ModifyUserWithCheck,
	VirtualCurrency,
	ValidatePurchase,
	ConsultationData,
	Analytics,
	ExecuteCloudscript
}
