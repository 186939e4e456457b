using UnityEngine;
using com.quarelio.houseflip.appengine.extensions;
using com.quarelio.houseflip.appengine.objects;

namespace com.quarelio.houseflip.appengine.handlers
{
	public class LoginHandler : HouseFlipBase
	{
		public LoginHandler ()
		{
		}
	}
}
