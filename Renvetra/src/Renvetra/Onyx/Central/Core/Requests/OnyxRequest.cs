/*
 * Base of every server call: a subclass fills a message and calls Send or SendAuth, which signs it
 * and posts it through the one HttpRequest this object owns. When the post ends, OnRequestDone
 * turns the outcome into a TResponse for OnComplete, so callers assign OnComplete before sending.
 * Transport errors and undecodable bodies both become a response with an error code.
 */
namespace Renvetra.Onyx.Central.Core.Requests
{
    using Renvetra.Onyx.Core.Messages;
    using Renvetra.Onyx.Core.Messages.Responses;
    using Renvetra.Onyx.Core.Utils;
    using Renvetra.Onyx.Unity.Utils;
    using UnityEngine.Events;

    /// <summary>
    /// The request template: signs and posts a message, and hands OnComplete a non-null response, with
    /// transport failures and undecodable bodies as error codes.
    /// </summary>
    public class OnyxRequest<TResponse> where TResponse : ServerResponseMessage, new()
    {
        public UnityAction<TResponse> OnComplete;
        private HttpRequest _request;

        public OnyxRequest()
        {
            _request = new HttpRequest();
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        protected void Send(string url, GameMessage req)
        {
            _request.DoHttpPostRequest(url, MessageHelper.WrapMessage(req));
        }

        protected void SendAuth(string url, AuthMessage req, long gameId, long userId, string apiKey, string sessionId, string token)
        {
            // Set before Send because the signature is computed there, e.g. GameId 7, UserId 42,
            // session s, token t hash as "7|42|s|t|" plus the manager's api key.
            req.GameId = gameId;
            req.UserId = userId;
            req.ApiKey = apiKey;
            req.SessionId = sessionId;
            req.Token = token;
            Send(url, req);
        }

        private void OnRequestDone()
        {
            UnityEngine.Debug.Log(_request.Output);
            TResponse response = null;
            if (!_request.IsError)
            {
                // Decode resolves to the SDK's JsonUtility, which returns null on a JSON error
                // rather than throwing.
                response = JsonUtility.Decode<TResponse>(_request.Output);
                if (response == null)
                {
                    response = new TResponse();
                    response.ErrorCode = ResponseCode.CONNECTION_ISSUE_DECODE_FAIL;
                }
            }
            else
            {
                response = new TResponse();
                response.ErrorCode = ResponseCode.CONNECTION_ISSUE;
            }

            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
