/*
 * Keeps the device's Google Cloud Messaging token in step with the server. It listens on the
 * global message bus: LoginOkEvent registers only when the PlayerPrefs check below passes, and
 * EventRequestToken always registers. When registration succeeds, a coroutine sends the token with
 * CallUserUpdateToken, and the server's answer decides whether the token stays in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using Zenject;
using zaltanix.coreserver.calls;
using Zaltanix.Messaging;
using Zaltanix.Kernel;
using zaltanix.coreserver.calls.user;
using System;
using zaltanix.kernel;
using Prime31;


namespace zaltanix.game.remotepush
{
    public class EventRequestToken : IMessageBusEvent { }

	public class PushTokenRequestService : MonoBehaviour
	{
        [Inject]
        IMessageBusGlobalSubscriber                 _messageBus;
        [Inject]
        CallFactory                                 _callCreator;
        [Inject]
        zaltanix.corebase.GameSettings             _gameSettings;

        string              LAST_TOKEN_KEY = "last_token";
        string              LAST_TOKEN_VERSION = "last_token_version";
        
        [Inject]
        void OnInject()
		{
            //cada vez que hay login, revisa el token
            _messageBus.Subscribe<LoginOkEvent>( RequestIfChangedVersionRequestToken );
            _messageBus.Subscribe<EventRequestToken>( RequestPermission );

        }

        //cada vez que cambia el tag version de android, te regenera el token
		public void RequestIfChangedVersionRequestToken(IMessageBusEvent eventData )
        {
            Debug.Log("#push# Test if is neccesary claim token at login...");
            
            //lee el último token enviado
            string lastToken = PlayerPrefs.GetString( LAST_TOKEN_KEY, string.Empty );

            //lee la última versión con la que se pidió el token
            float lastTokenVersion = PlayerPrefs.GetFloat(LAST_TOKEN_VERSION, _gameSettings.APP_VERSION );

            // Registers again only when no token is stored and the stored version differs from
            // APP_VERSION. For example, a stored version of 1.2 with APP_VERSION 1.3 and an empty
            // token requests a token, while any stored token skips the request.
            if (lastToken == string.Empty && lastTokenVersion != _gameSettings.APP_VERSION)
            {
                //si resulta un token vacío, significa que la version con la que se había solicitado el token es distinta
                Debug.Log("#push# Not token but already demanded, demanding again...");
                RequestPermission(new EventRequestToken());
            }else
            {
                Debug.Log("#push# Token not demanded");
            }
        }

        IEnumerator SendTokenToServer( string token )
        {
            CallUserUpdateToken c = _callCreator.Create<CallUserUpdateToken>();
            c.language = Application.systemLanguage.ToString();
            c.token = token;
            // On server success the token is saved under LAST_TOKEN_KEY. On failure the key is
            // deleted, which leaves the token empty for the next login check.
            c.Call( (CallObject)=> { PlayerPrefs.SetString( LAST_TOKEN_KEY, token ); }, (CallObject)=> { PlayerPrefs.DeleteKey( LAST_TOKEN_KEY) ; } );
            yield break;
        }
        
        void RequestPermission(IMessageBusEvent eventData)
        {
            Debug.Log("#push# Requesting token...");
            // Because the version is stored first, later logins on this APP_VERSION skip the login
            // check whatever the registration result.
            PlayerPrefs.SetFloat(LAST_TOKEN_VERSION, _gameSettings.APP_VERSION );
            GoogleCloudMessagingManager.registrationSucceededEvent += (regId) =>
            {
                Debug.Log( "TOKEN SENDTOKENTOSERVER" );
                StartCoroutine( SendTokenToServer( regId ));
                Debug.Log("TOKEN ------(received)-------");
            };

            GoogleCloudMessagingManager.registrationFailedEvent += (regId) =>
            {
                Debug.Log("TOKEN FAIL");
            };

            Debug.Log( "TOKEN PREREGISTER" );
            GoogleCloudMessaging.register(_gameSettings.GOOGLE_SENDER_ID );
            Debug.Log( "TOKEN POSTREGISTER" );
        }
    }
}
