/*
 * Base MonoBehaviour that gives subclasses a RestFactory, adding one to its GameObject on the
 * first read of RestObjectFactory and reusing it after that.
 */
using UnityEngine;
using com.quarelio.houseflip.appengine.restfactory;

namespace com.quarelio.houseflip.appengine.extensions
{
	public class HouseFlipBase : MonoBehaviour
	{
		private RestFactory restObjectFactory;

		public HouseFlipBase ()
		{
		}

		public RestFactory RestObjectFactory
		{
			get
			{
				if (restObjectFactory == null)
					restObjectFactory = gameObject.AddComponent<RestFactory>();
				return restObjectFactory;
			}
		}
		
		
	}
}
