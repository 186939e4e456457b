/*
 * A HouseFlipBase component with no members beyond the inherited RestObjectFactory.
 */
using UnityEngine;
using com.quarelio.houseflip.appengine.extensions;

namespace com.quarelio.houseflip.appengine.handlers
{
	public class LoginHandler : HouseFlipBase
	{
		public LoginHandler ()
		{
		}
	}
}
