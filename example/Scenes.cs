// The host's part: what each scene file of the game would hold, built on the engine stand-in.
using System;
using System.IO;
using socketplugin;
using UnityEngine;

public static class Scenes
{
    static string api;

    // Starts the stand-in servers on stubs/data, makes the kept objects and registers the scenes.
    public static void Boot(string userData)
    {
        string data = DataDir();
        if (api == null)
        {
            api = ApiServer.Start(data);
        }
        GameConfig.pathAPI = api;
        Directory.CreateDirectory(userData);
        Application.persistentDataPath = Path.GetFullPath(userData);
        Host.Reset();
        GameServer.Start(data);
        GameObject.DontDestroyOnLoad(new GameObject("PoolAPI").AddComponent<PoolAPI>().gameObject);
        GameObject.DontDestroyOnLoad(new GameObject("SoundManager").AddComponent<SoundManager>().gameObject);
        Register();
    }

    static string DataDir()
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string data = Path.Combine(dir.FullName, "stubs", "data");
            if (Directory.Exists(data))
            {
                return data;
            }
        }
        throw new DirectoryNotFoundException("stubs/data");
    }

    static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject obj in objects)
        {
            obj.SetActive(false);
        }
    }

    static GameObject[] Blanks(int count, Transform parent, string name)
    {
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            objects[i] = new GameObject(name + i);
            objects[i].transform.parent = parent;
        }
        return objects;
    }

    static void PublicPortal()
    {
        PublicPortal portal = Add<PublicPortal>("PublicPortal");
        ReconnectPortal reconnect = portal.panelconnect.AddComponent<ReconnectPortal>();
        reconnect.panelconnect = portal.panelconnect;
        Hide(portal.panelconnect);
    }

    public static void Register()
    {
        Host.RegisterScene("Login", () =>
        {
            UserAuth auth = Add<UserAuth>("UserAuth");
            Add<Language>("Language");
            Hide(auth.dialogQuitGame, auth.dialogupdateversion);
        });
        Host.RegisterScene("MenuGame", () =>
        {
            MenuGame menu = Add<MenuGame>("MenuGame");
            menu.listButtonMenu2 = Blanks(4, menu.menu2.transform, "ButtonMenu2");
            foreach (GameObject button in menu.listButtonMenu2)
            {
                Blanks(5, button.transform, "Part");
                button.AddComponent<TweenRotation>();
            }
            menu.labelOnline = new UILabel[4];
            for (int i = 0; i < 4; i++)
            {
                menu.labelOnline[i] = new GameObject("labelOnline" + i).AddComponent<UILabel>();
                menu.labelOnline[i].transform.parent = menu.transform;
            }
            menu.ItemCard = Blanks(7, menu.dailyRewardBox.transform, "ItemCard");
            Add<TutorialBida>("TutorialBida");
            PanelTutorial tutorial = menu.panelTutorial.AddComponent<PanelTutorial>();
            tutorial.tableTut.transform.parent = tutorial.scrollViewTut.transform;
            Hide(menu.panelTutorial, menu.menu2, menu.backButton);
            Hide(menu.menuPanel, menu.panelSetting, menu.panelResetPw, menu.panelChangeEmail, menu.panelChangePhone, menu.panelChat,
                menu.chat.gameObject, menu.panelFacebook, menu.panelLogout, menu.dailyRewardBox, menu.panelDealsInfo, menu.dialogConfirmTutorial);
            Hide(Add<MovingNotification>("MovingNotification").popupPanel.gameObject);
            PublicPortal();
        });
        Host.RegisterScene("Ranking", () =>
        {
            Ranking_PanelPublic ranking = Add<Ranking_PanelPublic>("Ranking");
            ranking.buttonTop = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                ranking.buttonTop[i] = new GameObject("buttonTop" + i).AddComponent<UISprite>();
                ranking.buttonTop[i].transform.parent = ranking.transform;
            }
            Add<PanelLanguage_Ranking>("PanelLanguage_Ranking");
            Hide(ranking.panelFriendDetail);
        });
        Host.RegisterScene("MailBox", () =>
        {
            PanelPublic_MailBox mail = Add<PanelPublic_MailBox>("MailBox");
            GameObject.Destroy(mail.noti.gameObject);
            GameObject.Destroy(mail.reward.gameObject);
            mail.noti = mail.panelNoti.AddComponent<PanelNoti_MailBox>();
            mail.reward = mail.panelReward.AddComponent<PanelReward_MailBox>();
            mail.noti.scrview.GetComponent<InfiniteListPopulator>().table = mail.noti.table;
            Hide(mail.panelNoti, mail.panelReward, mail.noti.openInfo.gameObject);
            Add<MailBox_Language>("MailBox_Language");
        });
        Host.RegisterScene("LuckyBox", () =>
        {
            PanelPublic_LuckyBox lucky = Add<PanelPublic_LuckyBox>("LuckyBox");
            lucky.cueCache.skinies = new Sprite[8];
            for (int i = 0; i < lucky.cueCache.skinies.Length; i++)
            {
                lucky.cueCache.skinies[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            }
            Hide(lucky.blocker);
            Add<TutorialBida>("TutorialBida");
        });
        Host.RegisterScene("Shop", () =>
        {
            ShopGold shop = Add<ShopGold>("ShopGold");
            shop.gameObject.AddComponent<BillingAndroidIOS>();
            string[] cards = { "Viettel", "Mobile", "Vina", "FPT", "SMS", "GoogleBilling", "WPBilling", "IOS", "BIT" };
            shop.buttonBuyGoldCard = new GameObject[cards.Length];
            for (int i = 0; i < cards.Length; i++)
            {
                shop.buttonBuyGoldCard[i] = new GameObject("ButtonCard" + cards[i]);
                shop.buttonBuyGoldCard[i].transform.parent = shop.tableGoldCard.transform;
            }
            Hide(shop.panelDialogBuy, shop.panelDialogBuySMS);
            Add<MessageGameplayControl>("MessageGameplayControl");
            Add<ShopGame>("ShopGame");
        });
        Host.RegisterScene("Help", () =>
        {
            Add<Help>("Help");
            Add<LanguageHelpIntro>("LanguageHelpIntro");
        });
        Host.RegisterScene("Gameplay", () =>
        {
            Add<InvitePlay>("InvitePlay");
            Add<LanguageInvitePlay>("LanguageInvitePlay");
            PublicPortal();
        });
        foreach (string name in new[] { "ChonPhong", "InfoAcc", "Friend", "ChangeAwardP" })
        {
            Host.RegisterScene(name, PublicPortal);
        }
        Host.RegisterScene("Tala", () =>
        {
            PanelMenu menu = Add<PanelMenu>("PanelMenu");
            menu.talaPanel.AddComponent<PanelTala>();
            menu.talaPanel.transform.parent = null; // a panel beside the menu, not inside it
            Hide(menu.talaPanel);
        });
    }
}
