// The chat's part of the UI: in the main scene the pooled message rows (own and others'), for the
// chat's installer, and the button that opens the chat; the chat menu in its menu scene, with its
// list of messages, its input and its close button.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using zaltanix.ui;
using Zaltanix.Core.Game.Utils.Pools;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Controllers.Chat;
using Zaltanix.Zombies.UI.Menus;
using Zaltanix.Zombies.UI.Widgets;
using Zaltanix.Zombies.Utils.Localization;

namespace Zaltanix.Host
{
  public static class ChatScenes
  {
    public const string ChatMenuName = "UI_ChatMenu", Own = "own", Other = "other";
    const string MenuScene = "UI_Chat";

    /// <summary>The message rows' pools (the chat menu shows from them) and the chat button under the scene's UI.</summary>
    public static ChatMessagesController AddToMain(GameObject ui)
    {
      var messages = new GameObject("ChatMessages").AddComponent<ChatMessagesController>();
      foreach (var type in new[] { Own, Other })
      {
        var pool = Scenes.Child(messages.transform, type);
        pool.AddComponent<ObjectPool>().prefab = Row(type);
        messages.pools.Add(new PooledByTypeNode { type = type, Pool = pool.AddComponent<GenericPooledController>() });
      }
      var provider = ui.GetComponent<MenuProvider>();
      Scenes.Child(ui.transform, "ChatButton").AddComponent<Button>().onClick.AddListener(() => Open(provider));
      return messages;
    }

    /// <summary>Opens the chat as the game opens its menus: initialized once, when its scene is loaded, then shown.</summary>
    static void Open(MenuProvider provider)
    {
      bool loading = provider.GetMenuNow<ChatMenu>(ChatMenuName) == null;
      provider.GetMenu<ChatMenu>(ChatMenuName, menu =>
      {
        if (loading) menu.Initialize();
        menu.Show(false);
      });
    }

    /// <summary>A message row: sender, level, arena icon, text and age.</summary>
    static GameObject Row(string type)
    {
      var row = UnityEngine.Assets.Prefab("ChatMessageView_" + type);
      var view = row.AddComponent<ChatMessageView>();
      view.arenaIcon = Scenes.Child(row.transform, "ArenaIcon").AddComponent<Image>();
      view.userNameLabel = Text(row.transform, "UserName");
      view.levelLabel = Text(row.transform, "Level");
      view.guildNameLabel = Text(row.transform, "GuildName");
      view.messageLabel = Text(row.transform, "Message");
      view.timestampLabel = Text(row.transform, "TimeStamp").gameObject.AddComponent<FormattedLocalizedLabel>();
      view.keyForSeconds = "UI_CHAT_SECONDS";
      view.keyForMinutes = "UI_CHAT_MINUTES";
      view.keyForHours = "UI_CHAT_HOURS";
      return row;
    }

    /// <summary>The chat menu's row of the UISettings table and the builder of its scene.</summary>
    public static void Register(List<MenuModel> table)
    {
      table.Add(new MenuModel { menuName = ChatMenuName, sceneName = MenuScene });
      SceneManager.AddBuilder(MenuScene, () =>
      {
        var chat = UIScenes.Menu<ChatMenu>(UIScenes.MenuScene(), ChatMenuName, 10);
        var messages = new GameObject("Messages", typeof(RectTransform));
        messages.transform.SetParent(chat.transform, false);
        chat.messagesParent = messages.AddComponent<VerticalLayoutGroup>();
        chat.ChatInput = Scenes.Child(chat.transform, "Input").AddComponent<TMP_InputField>();
        chat.chatMessagesLimit = 50;
        Scenes.Child(chat.transform, "CloseButton").AddComponent<Button>().onClick.AddListener(chat.OnCloseButtonClicked);
      });
    }

    static TextMeshProUGUI Text(Transform parent, string name)
    {
      return Scenes.Child(parent, name).AddComponent<TextMeshProUGUI>();
    }
  }
}
