/*
 * Posts a message as JSON on a coroutine run by OnyxManager's _cron, since this class is not a
 * MonoBehaviour, then stores the outcome and invokes OnRequestDone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Renvetra.Onyx.Core.Messages;
using UnityEngine;
using UnityEngine.Events;

namespace Renvetra.Onyx.Unity.Utils
{
    /// <summary>
    /// Posts a message as JSON and raises OnRequestDone on the game's loop when the answer is in.
    /// </summary>
    public class HttpRequest
    {
        public UnityEvent OnRequestDone = new UnityEvent();
        public string Output;
        public bool IsError;

        public void DoHttpPostRequest(string url, GameMessage body)
        {
            OnyxManager.Instance._cron.StartCoroutine(Post(url, body));
        }

        private IEnumerator Post(string url, GameMessage body)
        {
            var headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json";
            // Giving WWW a body makes it a POST.
            WWW www = new WWW(url, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)), headers);
            yield return www;

            IsError = !string.IsNullOrEmpty(www.error);
            // On failure Output holds the error text, not a body; listeners read both fields
            // during the Invoke, before a later post overwrites them.
            Output = IsError ? www.error : www.text;
            OnRequestDone.Invoke();
        }
    }
}
