using UnityEngine;
using com.quarelio.houseflip.appengine.restfactory;

namespace com.quarelio.houseflip.appengine.extensions
{
	public class HouseFlipBase : MonoBehaviour
	{
		private RestFactory restObjectFactory;

		public HouseFlipBase ()
		{
			restObjectFactory = new RestFactory();
		}

		public RestFactory RestObjectFactory
		{
			get{ return restObjectFactory; }
		}
		
		
	}
}
