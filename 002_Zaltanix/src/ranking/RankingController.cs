using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using zaltanix.json;
using zaltanix.coreserver.calls.user;
using Zenject;
using zaltanix.coreserver.calls;

namespace zaltanix.ranking
{
    /// <summary>
    /// Caches rankings by id and records the realtime clock at each load, so a caller can decide
    /// when to ask the server again.
    /// </summary>
    public class RankingController<TRanking> : IRankingController  where TRanking : IRankingModel
    {
        [Inject]
        private IJsonSystem                         _jsonSystem;
        [Inject]
        private RankingSettings                     _rankingSettings;
        [Inject]
        private CallFactory                         _callFactory;

        private Dictionary<string, TRanking>        _ranking = new Dictionary<string, TRanking>();

        //tiempo en el que se actualizó por última vez con el servidor cada uno de los rankings almacenados
        private Dictionary<string, float>           _lastRankingRefresh = new Dictionary<string, float>();

        //los valores de ranking se manejan así
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TRanking> rankings
        {
            get { return _ranking; }
            set 
            { 
                //hay algo que no nos gusta mucho y es que no hay una manera facil de presevar la referencia a la lista original para que se actualice sin tener que enviar codigo
                foreach (string key in value.Keys)
                {
                    // Dropping the key first makes PopulateDictionary create the entry fresh
                    // instead of merging into the old object.
                    _ranking.Remove(key);

                    //reinicia el tiempo de expiración del ranking porque es un ranking fresco
                    _lastRankingRefresh[key] = UnityEngine.Time.realtimeSinceStartup;
                }
     
                _jsonSystem.PopulateDictionary<string, TRanking>(_ranking, value);
            }
        }

    
        //obtiene un ranking por identificador
        public IRankingModel GetRanking(string rankingId)
        {
            // An unknown id returns default(TRanking), which is null for reference types.
            TRanking ranking;
            rankings.TryGetValue(rankingId, out ranking);

            return ranking;
        }

        //verifica expiración del ranking
        public bool IsRankingExpired(string rankingId)
        {
            //si no hay aún tiempo registrado, devuelve que si expiró
            if (_lastRankingRefresh.ContainsKey(rankingId) &&
                UnityEngine.Time.realtimeSinceStartup - _lastRankingRefresh[rankingId] < _rankingSettings.expirationDuration)
            {
                // Fresh only when a time is recorded and fewer than expirationDuration seconds
                // have passed; with 1800, a refresh at 100 stays fresh until 1900.
                return false;
            }

            return true;
        }

        //actualiza el ranking desde el servidor
        public void RefreshRanking(string rankingId, OnRefreshRanking successCallback, OnRefreshRanking errorCallback)
        {
            // The rankingId is not passed to the call, and the callbacks get no data; the answer's
            // rankings fill the cache before the success callback.
            CallRefreshRanking userRanking = _callFactory.Create<CallRefreshRanking>();
            userRanking.Call
            (
                (CallBase callObject) => { if ( userRanking.rankings != null ) rankings = userRanking.rankings.ToObject<Dictionary<string, TRanking>>(); if ( successCallback != null ) successCallback.Invoke(); },
                (CallBase callObject) => { if ( errorCallback != null ) errorCallback.Invoke(); }
            );
        }
    }
}
