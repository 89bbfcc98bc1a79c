/*
 * Shows the chat as a screen of pooled message views, filled from the chat history and from
 * message-bus events. InitializeMenu subscribes once to receive, connect and disconnect events.
 * ShowMenu hides the main and base camp menus and loads the stored history on first show; HideMenu
 * shows them again. Each message goes through AddMessage, which takes an "own" or "other" view
 * from the pooled controller, parents it under the layout group and frees the oldest views past
 * the limit. Text the user submits is published and also added locally at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using zaltanix.core;
using zaltanix.core.game.chat;
using zaltanix.core.game.chat.events;
using zaltanix.coreserver.controllers;
using zaltanix.corebase.user;
using zaltanix.ui;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Messaging;
using Zaltanix.Zombies.Controllers.Chat;
using Zaltanix.Zombies.Model.Chat;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils;
using DG.Tweening;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using EventSystem = UnityEngine.EventSystems.EventSystem;
using ChatMessage = Zaltanix.Zombies.Model.Chat.ChatMessage;

namespace Zaltanix.Zombies.UI.Menus
{
    public class ChatMenu : Menu
    {
        [Inject] private ChatController _chatController;
        [Inject] private ChatSettings _chatSettings;
        [Inject] private ChatMessagesController _chatMessagesController;
        [Inject] private IMessageBus _messageBus;
        [Inject] private SnapshotCamera _snapshotCamera;
        [Inject] private MenuProvider _menuProvider;
        [Inject] private UserController _userController;
        [Inject] private ChatMessageFactory _chatMessageFactory;
        [Inject] private ServerTimeController _serverTime;

        /// <summary>
        /// Views currently shown, oldest first; AddMessage trims it from the front when it grows
        /// past chatMessagesLimit.
        /// </summary>
        private List<ChatMessageView> _chatMessageViews;

        /// <summary>
        /// The handlers are kept in fields so the exact delegate instances passed to Subscribe stay
        /// reachable.
        /// </summary>
        private Action<IMessageBusEvent> _onMessageRecieveEvent;
        private Action<IMessageBusEvent> _onChatConnectEvent;
        private Action<IMessageBusEvent> _onChatDisconnectEvent;

        public VerticalLayoutGroup messagesParent;
        public TMP_InputField ChatInput;

        /// <summary>
        /// Most message views kept at once; the Inspector range keeps it between 10 and 100.
        /// </summary>
        [Range(10, 100)] public int chatMessagesLimit;

        /// <summary>
        /// Set by the first LoadChatMessages, so ShowMenu loads the history only when no load has
        /// happened yet.
        /// </summary>
        private bool _hasLoadedMessages = false;

        /// <summary>
        /// Runs the subscription here, so each instance registers its handlers once and not on
        /// every show.
        /// </summary>
        protected override void InitializeMenu()
        {
            _chatMessageViews = new List<ChatMessageView>();
            ChatInput.characterLimit = _chatSettings.MaxMessageLength;

            SubscribeToEvents();
        }

        protected override void ShowMenu()
        {
            _snapshotCamera.TakeSnapshot();
            RefreshTimeStamps();

            _menuProvider.GetMenu<MainMenu>("UI_MainMenu", menu =>
            {
                if (menu != null)
                    menu.Hide(false);
            });

            _menuProvider.GetMenu<BaseCampMenu>("UI_BaseCampMenu", menu =>
            {
                if (menu != null)
                    menu.Hide(false);
            });

            if (!_hasLoadedMessages)
            {
                Debug.Log("Forcing LoadChatMessages!");
                // Passing true keeps the user's own past messages, which the default would skip.
                LoadChatMessages(true);
            }

            StartCoroutine(RefreshLayout());
        }

        protected override void CleanMenu()
        {

        }

        protected override void HideMenu()
        {
            _menuProvider.GetMenu<MainMenu>("UI_MainMenu", menu =>
            {
                if (menu != null)
                    menu.Show(true);
            });

            _menuProvider.GetMenu<BaseCampMenu>("UI_BaseCampMenu", menu =>
            {
                if (menu != null)
                    menu.Show(false);
            });
        }

        /* Messaging */
        public void SubscribeToEvents()
        {
            /* Messages */
            _onMessageRecieveEvent = (e) =>
            {
                var evt = (ChatMessageReceivedEvent)e;
                // Own messages are added only while the menu is hidden; while it is visible they
                // are skipped, since OnInputEditionFinished already adds them locally when sent.
                AddMessages(evt.Senders, evt.Messages, !IsVisible);
            };

            _onChatConnectEvent = (e) =>
            {
                // Free the pooled views before reloading, so a reconnect does not show every
                // message twice; with every view freed, own messages are loaded too.
                ClearChatMessages();
                LoadChatMessages(true);
            };

            _onChatDisconnectEvent = (e) =>
            {
            };

            _messageBus.Subscribe<ChatMessageReceivedEvent>(_onMessageRecieveEvent);
            _messageBus.Subscribe<ChatConnectEvent>(_onChatConnectEvent);
            _messageBus.Subscribe<ChatDisconnectEvent>(_onChatDisconnectEvent);
        }
        private void ClearChatMessages()
        {
            _chatMessagesController.FreeAll();
        }

        /// <summary>
        /// Starts a fresh tracking list, so the limit in AddMessage only counts views added from
        /// this call on; both callers pass true, and the default false would drop every stored
        /// message whose sender matches the user's nick.
        /// </summary>
        private void LoadChatMessages(bool forceLoadOwnMessages=false)
        {
            _chatMessageViews = new List<ChatMessageView>();

            var chatMessages = _chatController.GetMessages();

            if (chatMessages.Count > 0)
            {
                // Reverse iterate over the list so that the new messages are last on the list
                for (int i = chatMessages.Count - 1; i > -1; i--)
                {
                    if (chatMessages[i].SenderId == _userController.GetNick() && !forceLoadOwnMessages)
                    {
                        Debug.Log("#CHAT# Ignoring message " + chatMessages[i].Message + " as it is from the user.");
                        continue;
                    }

                    AddMessage(chatMessages[i].Message as ChatMessage);
                }
            }

            // Forcing the layout due to the VerticalLayoutGroup not being too keen on updating in real-time
            LayoutRebuilder.ForceRebuildLayoutImmediate(messagesParent.rectTransform());

            _hasLoadedMessages = true;
        }

        /// <summary>
        /// Walks the arrays by index in parallel, so senders[i] and messages[i] belong together.
        /// </summary>
        private void AddMessages(string[] senders, IChatMessage[] messages, bool forceLoadOwnMessages = false)
        {
            if (messages.Length < 0 || senders.Length < 0)
                return;

            for (int i = 0; i < senders.Length; i++)
            {
                if (messages[i].SenderId == _userController.GetNick() && !forceLoadOwnMessages)
                {
                    Debug.Log("#CHAT# Ignoring message " + messages[i].MessageText + " as it is from the user.");
                    continue;
                }

                AddMessage(messages[i] as ChatMessage);
            }

            // Forcing the layout due to the VerticalLayoutGroup not being too keen on updating in real-time
            LayoutRebuilder.ForceRebuildLayoutImmediate(messagesParent.rectTransform());
        }

        /// <summary>
        /// The tracking list is ordered oldest first, so trimming from index 0 drops the oldest
        /// views.
        /// </summary>
        private void AddMessage(ChatMessage message)
        {
            RefreshTimeStamps();

            ChatMessageView view;
            // The key passed to Show picks the view style: "own" when the sender matches the
            // user's nick, "other" otherwise.
            if (_userController.GetNick() == message.SenderId)
                view = _chatMessagesController.Show("own", message) as ChatMessageView;
            else
                view = _chatMessagesController.Show("other", message) as ChatMessageView;

            view.transform.SetParent(messagesParent.transform);

            // Forcing the layout due to the VerticalLayoutGroup not being too keen on updating in real-time
            LayoutRebuilder.ForceRebuildLayoutImmediate(messagesParent.rectTransform());

            _chatMessageViews.Add(view);

            // With a limit of 50, the 51st view gives excessCount 1 and frees the view at index 0.
            var excessCount = _chatMessageViews.Count - chatMessagesLimit;

            if (excessCount <= 0)
                return;

            // The views are collected first and removed in a second pass, because removing inside
            // the first loop would shift the indexes still being read.
            var viewsToRemove = new List<ChatMessageView>(excessCount);

            for (int i = 0; i < excessCount; i++)
            {
                viewsToRemove.Add(_chatMessageViews[i]);
                _chatMessagesController.FreeView(_chatMessageViews[i]);
            }

            for (int i = 0; i < viewsToRemove.Count; i++)
            {
                _chatMessageViews.Remove(viewsToRemove[i]);
            }
        }

        private void RefreshTimeStamps()
        {
            for (int i=0; i<_chatMessageViews.Count; i++)
                _chatMessageViews[i].UpdateTimeStamp();
        }

        /// <summary>
        /// Disabling the group for a frame and re-enabling it makes it lay out its children again;
        /// the rebuild a frame later then works on the settled sizes.
        /// </summary>
        private IEnumerator RefreshLayout()
        {
            messagesParent.enabled = false;
            yield return new WaitForEndOfFrame();
            messagesParent.enabled = true;
            yield return new WaitForEndOfFrame();
            LayoutRebuilder.ForceRebuildLayoutImmediate(messagesParent.rectTransform());
        }

        #region UI Callbacks

        public void OnCloseButtonClicked()
        {
            Hide(false);
        }

        /// <summary>
        /// Appears to be wired as the input field's end-edit callback; empty text is ignored, as is
        /// the call while the event system is still selecting.
        /// </summary>
        public void OnInputEditionFinished(string finalText)
        {
            if (string.IsNullOrEmpty(finalText))
                return;

            if (EventSystem.current.alreadySelecting)
                return;

            // The message is published and the field cleared before the local copy is built from
            // finalText, so clearing the input does not affect the shown text.
            _chatController.PublishMessage(finalText);
            ChatInput.text = string.Empty;
            // The local copy carries the user's nick, rating and server time, so it renders and
            // sorts like a received message.
            var message = _chatMessageFactory.Create();
            message.SenderId = _userController.GetNick();
            message.MessageText = finalText;

            message.Elo = _userController.GetElo();
            message.TimeStamp = _serverTime.GetServerTimestamp();

            AddMessage(message as ChatMessage);
        }

        #endregion
    }
}
