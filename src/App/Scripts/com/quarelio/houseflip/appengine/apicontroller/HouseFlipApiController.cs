/*
 * A HouseFlipBase component that inherits lazy access to a RestFactory; its two private methods
 * take no action.
 */
using UnityEngine;
using com.quarelio.houseflip.appengine.extensions;
using com.quarelio.houseflip.appengine.handlers;

namespace com.quarelio.houseflip.appengine.apicontroller
{
	public class HouseFlipApiController : HouseFlipBase
	{
		public HouseFlipApiController ()
		{
		}
		
		private void playFabHandler()
		{
		}
		
		private void appEngineHandler()
		{
		}
	}
}
