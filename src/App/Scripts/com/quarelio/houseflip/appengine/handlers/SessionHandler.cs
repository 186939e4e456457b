using UnityEngine;
using com.quarelio.houseflip.appengine.extensions;
using com.quarelio.houseflip.appengine.objects;
using com.quarelio.houseflip.appengine.restfactory;
using com.quarelio.houseflip.appengine.restfactory.payload;
using com.quarelio.houseflip.utilities.Encoder;

namespace com.quarelio.houseflip.appengine.handlers
{
	public class SessionHandler : HouseFlipBase
	{
		public SessionHandler ()
		{
		}
	}
}
