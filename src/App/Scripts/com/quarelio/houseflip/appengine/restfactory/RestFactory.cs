/*
 * Starts WWW GET or form POST requests and waits for each in a coroutine. On success it stores the
 * response text in Results, then calls onComplete.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace com.quarelio.houseflip.appengine.restfactory
{
	public class RestFactory : MonoBehaviour
	{	
		/// <summary>
		/// All requests from this component share this field, so the last one to succeed overwrites
		/// it.
		/// </summary>
		string results;
		public string Results
		{
			get	{ return results; }
		}

		public WWW GET(string url, Action onComplete)
		{
			WWW www = new WWW (url);
			StartCoroutine(WaitForRequest(www, onComplete));
			return www;
		}

		public WWW POST(string url, Dictionary<string, string> post, Action onComplete)
		{
		    WWWForm form = new WWWForm();
		    foreach(KeyValuePair<string, string> post_arg in post)
		    {
		        form.AddField(post_arg.Key, post_arg.Value);
		    }
		    WWW www = new WWW(url, form);
			StartCoroutine(WaitForRequest(www, onComplete));
			return www;
		}
		
		// intended for a single call
		private IEnumerator WaitForRequest(WWW www, Action onComplete)
		{
		    yield return www;

		    // check for errors
		    if (www.error == null)
		    {
				results = www.text;
				onComplete();
				
		    } else {
		        // On error onComplete is not called, and Results keeps its previous value.
		        Debug.Log(www.error);
		    }    
		}
	}
}
