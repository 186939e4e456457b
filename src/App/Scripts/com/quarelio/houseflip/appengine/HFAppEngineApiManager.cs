using UnityEngine;
using com.quarelio.houseflip.appengine.apicontroller;
using com.quarelio.houseflip.appengine.extensions;
using com.quarelio.houseflip.appengine.handlers;

namespace com.quarelio.houseflip.appengine
{
	public class HFAppEngineApiManager : HouseFlipBase
	{
		public HFAppEngineApiManager ()
		{
		}

		public void sessionHandler()
		{
			// do nothing yet
		}
		
		public void loginHandler()
		{
		}

		public void modifyUserHandler()
		{
			// do nothing yet
		}

		public void returnAccountInfoHandler()
		{
			// do nothing yet
		}

		public void linkFacebookAccountHandler()
		{
			// do nothing yet
		}

		public void returnUserDataHandler()
		{
			// do nothing yet
		}

		public void returnUserInventoryHandler()
		{
			// do nothing yet
		}

		public void virtualCurrencyHandler()
		{
			// do nothing yet
		}

		public void returnCombinedUserInfoHandler()
		{
			// do nothing yet
		}
	}
}
