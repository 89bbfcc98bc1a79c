using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;

namespace zaltanix.coreserver.engine
{
    /// <summary>
    /// Posts each call's parameters to the server at settings.url + "/" + command and hands the
    /// answer ({"errorCode", "time", "data"}) back to the call. The server's time feeds
    /// ServerTimeController. Stop drops the calls still waiting for their answer.
    /// </summary>
    public class WebCallEngine : MonoBehaviour, IWebCallEngine
    {
        [Inject]
        private CoreServerSettings _settings;
        [Inject]
        private ServerTimeController _serverTime;

        public void Send(CallBase call)
        {
            StartCoroutine(DoSend(call));
        }

        public void Stop()
        {
            StopAllCoroutines();
        }

        private IEnumerator DoSend(CallBase call)
        {
            var request = UnityWebRequest.Post(_settings.url.TrimEnd('/') + "/" + call.command.TrimStart('/'), call.callParameters);
            yield return request.SendWebRequest();

            if (request.isNetworkError || request.isHttpError)
            {
                Debug.LogError("Call " + call.command + " failed: " + request.error);
                call.OnAnswer(CallBase.NO_ANSWER, null);
                yield break;
            }

            var answer = JObject.Parse(request.downloadHandler.text);
            if (answer["time"] != null)
            {
                _serverTime.SetServerTime((long)answer["time"]);
            }
            var data = answer["data"];
            call.OnAnswer((int)answer["errorCode"], data == null ? null : data.ToString());
        }
    }
}
