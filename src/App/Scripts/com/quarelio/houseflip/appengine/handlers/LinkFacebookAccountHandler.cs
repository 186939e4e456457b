/*
 * A HouseFlipBase component whose only member is its empty constructor.
 */
using UnityEngine;
using com.quarelio.houseflip.appengine.extensions;

namespace com.quarelio.houseflip.appengine.handlers
{
	public class LinkFacebookAccountHandler : HouseFlipBase
	{
		public LinkFacebookAccountHandler ()
		{
		}
	}
}
