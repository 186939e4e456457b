/*
 * A HouseFlipBase component that imports restfactory but declares only an empty constructor.
 */
using UnityEngine;
using com.quarelio.houseflip.appengine.extensions;
using com.quarelio.houseflip.appengine.restfactory;

namespace com.quarelio.houseflip.appengine.handlers
{
	public class SessionHandler : HouseFlipBase
	{
		public SessionHandler ()
		{
		}
	}
}
