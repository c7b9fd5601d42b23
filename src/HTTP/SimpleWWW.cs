/*
 * Runs a Request on a coroutine hosted by a lazily created singleton GameObject, polling once per
 * frame until done and then passing either the Response or the whole Request to a callback.
 */
using System;
using UnityEngine;
using System.Collections;


namespace HTTP
{
    public class SimpleWWW: MonoBehaviour
    {
        private static SimpleWWW _instance = null;
        public static SimpleWWW Instance
        {
            get {
                if (_instance == null) {
                    // Created on first access, so no scene setup is needed.
                    _instance = new GameObject("SimpleWWW", typeof(SimpleWWW)).GetComponent<SimpleWWW>();
                }
                return _instance;
            }
        }

        public void Send(Request request, Action<Request> requestDelegate) {
            StartCoroutine (_Send (request, requestDelegate));
        }
        public void Send(Request request, Action<Response> responseDelegate) {
            StartCoroutine (_Send (request, responseDelegate));
        }
        private IEnumerator _Send(Request request, Action<Response> responseDelegate) {
            request.Send ();
	
            while (! request.isDone) {
                yield return new WaitForEndOfFrame ();
            }
	
            // On failure the error is logged and the callback is skipped.
            if (request.exception != null) {
                Debug.LogError (request.exception);
            } else {
                responseDelegate (request.response);
            }
        }

        private IEnumerator _Send(Request request, Action<Request> requestDelegate) {
            request.Send ();
	
            while (! request.isDone) {
                yield return new WaitForEndOfFrame ();
            }
	
            // Called even on failure, so this callback is left to check request.exception itself.
            requestDelegate (request);
        }
    }
}
