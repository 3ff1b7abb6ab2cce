// The host's part: what each scene file of the game would hold, built on the engine stand-in.
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using socketplugin;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Holds the address ApiServer.Start returned. It is kept across Boot calls so that server
    /// starts only once per process, while GameServer and the kept objects are made again on every
    /// Boot.
    /// </summary>
    static string api;

    // Starts the stand-in servers on stubs/data, makes the kept objects and registers the scenes.
    public static void Boot(string userData)
    {
        string data = DataDir();
        if (api == null)
        {
            api = ApiServer.Start(data);
        }
        // CommonFunction.GetUrlAvataById builds avatar URLs on GameConfig.pathAPI, so it is set
        // here before any scene loads.
        GameConfig.pathAPI = api;
        Directory.CreateDirectory(userData);
        // CommonFunction keeps its files under persistentDataPath, so they land in this folder,
        // made absolute from the current directory.
        Application.persistentDataPath = Path.GetFullPath(userData);
        Host.Reset();
        GameServer.Start(data);
        // These objects are made after Host.Reset, and DontDestroyOnLoad keeps them through every
        // later scene load.
        GameObject.DontDestroyOnLoad(new GameObject("PoolAPI").AddComponent<PoolAPI>().gameObject);
        GameObject.DontDestroyOnLoad(new GameObject("SoundManager").AddComponent<SoundManager>().gameObject);
        Register();
    }

    static string DataDir()
    {
        // Climbs from the program's base folder up to the root and returns the first stubs/data it
        // finds: from base/bin/Debug it tries base/bin/Debug/stubs/data, then base/bin/stubs/data,
        // then base/stubs/data.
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
        // Makes a fresh GameObject with the given name and a new T on it, and returns the
        // component; its object is reached through .gameObject.
        return new GameObject(name).AddComponent<T>();
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject obj in objects)
        {
            // Inactive objects fail activeInHierarchy, so Program.Find and Program.Screen skip
            // them and everything under them.
            obj.SetActive(false);
        }
    }

    static GameObject[] Blanks(int count, Transform parent, string name)
    {
        // Makes count empty children named with name plus their index: Blanks(3, t, "Part")
        // appends Part0, Part1 and Part2 under t, in that order.
        GameObject[] objects = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            objects[i] = new GameObject(name + i);
            objects[i].transform.parent = parent;
        }
        return objects;
    }

    // Puts the widgets of the owner's fields whose names match the pattern (from their start) inside the panel.
    static void Into(GameObject panel, Component owner, string pattern)
    {
        // Only public instance fields are read; a null field, or one holding neither a GameObject
        // nor a Component, is left out.
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object widget = field.GetValue(owner);
            // The pattern is wrapped as ^(...), so ^ binds every alternative, but only an
            // alternative ending in $ must match the whole name: "numMails$" takes numMails and
            // leaves numMails2 for its own call.
            if (Regex.IsMatch(field.Name, "^(" + pattern + ")") && (widget is GameObject || widget is Component))
            {
                (widget is GameObject obj ? obj.transform : ((Component)widget).transform).parent = panel.transform;
            }
        }
    }

    static void PublicPortal()
    {
        PublicPortal portal = Add<PublicPortal>("PublicPortal");
        // The ReconnectPortal's own panelconnect field points back at the object it sits on, and
        // that object is then hidden.
        ReconnectPortal reconnect = portal.panelconnect.AddComponent<ReconnectPortal>();
        reconnect.panelconnect = portal.panelconnect;
        Hide(portal.panelconnect);
    }

    public static void Register()
    {
        // Pairs each scene name with the code that builds its objects; Program.Main loads scenes
        // by these same names.
        Host.RegisterScene("Login", () =>
        {
            UserAuth auth = Add<UserAuth>("UserAuth");
            Language language = Add<Language>("Language");
            // The Language label fields move into the auth panels, so Walk paths and Screen lines
            // show them under the panel that displays them.
            Into(auth.panelStartLogin, language, "startLogin");
            Into(auth.panelLogin, language, "labelLogin");
            Into(auth.panelLogin, auth, "inputLogin|checkboxLogin");
            Into(auth.panelRegister, language, "labelReg|labelPHReg");
            Into(auth.panelRegister, auth, "inputReg");
            Into(auth.panelResetPassword, language, "labelResetPw");
            Into(auth.panelResetPassword, auth, "inputResetPw");
            Into(auth.dialogQuitGame, language, "labelDialog");
            Into(auth.panelConnecting, auth, "connectingLoading");
            // TextLoading goes on the connectingLoading widget's object, which the Into call above
            // has already moved into panelConnecting.
            auth.connectingLoading.gameObject.AddComponent<TextLoading>();
            auth.dialogupdateversion.AddComponent<UILabel>().text = "Đã có phiên bản mới. Cập nhật ngay?";
            Hide(auth.dialogQuitGame, auth.dialogupdateversion);
        });
        Host.RegisterScene("MenuGame", () =>
        {
            MenuGame menu = Add<MenuGame>("MenuGame");
            // Four cards under menu2; each one gets five parts and a TweenRotation below.
            menu.listButtonMenu2 = Blanks(4, menu.menu2.transform, "ButtonMenu2");
            for (int i = 0; i < 4; i++)
            {
                // a card at rest hides its info side: part 3, or part 2 on the VIP card
                Blanks(5, menu.listButtonMenu2[i].transform, "Part")[i == 3 ? 2 : 3].SetActive(false);
                menu.listButtonMenu2[i].AddComponent<TweenRotation>();
            }
            // Four online-count labels, labelOnline0 to labelOnline3, directly under the menu.
            menu.labelOnline = new UILabel[4];
            for (int i = 0; i < 4; i++)
            {
                menu.labelOnline[i] = new GameObject("labelOnline" + i).AddComponent<UILabel>();
                menu.labelOnline[i].transform.parent = menu.transform;
            }
            // Seven children under the daily reward box, ItemCard0 to ItemCard6.
            menu.ItemCard = Blanks(7, menu.dailyRewardBox.transform, "ItemCard");
            menu.labelMenu.text = "Menu";
            // Order matters here: the scroll view enters panelSetting first, so the widgets moved
            // into it on the next line end up inside panelSetting through the scroll view.
            Into(menu.panelSetting, menu, "settingScrollView");
            Into(menu.settingScrollView.gameObject, menu, "itemChange|buttonSound|buttonAcc|checkedBoxShowInviDialog|phoneNumber|titleFacebookTutorial");
            // input(Old|New|ReNew)Pw matches inputOldPw, inputNewPw and inputReNewPw, and also
            // longer names that start the same way.
            Into(menu.panelResetPw, menu, "input(Old|New|ReNew)Pw");
            Into(menu.panelChangeEmail, menu, "currEmail|input(Email|PasswordEmail)");
            Into(menu.panelChangePhone, menu, "currPhone|inputPhone");
            Into(menu.panelDealsInfo, menu, "titleDeals|imgDeals");
            // With ^ in front, Title$ and Button$ take only fields named exactly Title or Button,
            // while RewardButton takes any name starting with it.
            Into(menu.dailyRewardBox, menu, "Title$|Button$|RewardButton");
            Into(menu.buttonMessageTop, menu, "numMails$");
            Into(menu.buttonMessageTop2, menu, "numMails2");
            Add<TutorialBida>("TutorialBida");
            // PanelTutorial sits on panelTutorial's own object, and its table is moved under its
            // scroll view.
            PanelTutorial tutorial = menu.panelTutorial.AddComponent<PanelTutorial>();
            tutorial.tableTut.transform.parent = tutorial.scrollViewTut.transform;
            // Everything hidden here is skipped by Find and Screen until something activates it.
            Hide(menu.panelTutorial, menu.menu2, menu.backButton);
            Hide(menu.menuPanel, menu.panelSetting, menu.panelResetPw, menu.panelChangeEmail, menu.panelChangePhone, menu.panelChat,
                menu.chat.gameObject, menu.panelFacebook, menu.panelLogout, menu.dailyRewardBox, menu.panelDealsInfo, menu.dialogConfirmTutorial);
            // Only the notification's popup panel is hidden; the MovingNotification object stays
            // active.
            Hide(Add<MovingNotification>("MovingNotification").popupPanel.gameObject);
            PublicPortal();
        });
        Host.RegisterScene("Ranking", () =>
        {
            Ranking_PanelPublic ranking = Add<Ranking_PanelPublic>("Ranking");
            // Three top-tab sprites, buttonTop0 to buttonTop2, under the ranking object.
            ranking.buttonTop = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                ranking.buttonTop[i] = new GameObject("buttonTop" + i).AddComponent<UISprite>();
                ranking.buttonTop[i].transform.parent = ranking.transform;
            }
            // a player's detail is the info panel's child 1 (after a blank child 0), holding InfoAcc
            Blanks(1, ranking.panelInfo.transform, "Blank");
            ranking.panelFriendDetail.transform.parent = ranking.panelInfo.transform;
            // InfoAcc sits under the friend detail, so hiding the detail hides it too.
            ranking.infoAcc.transform.parent = ranking.panelFriendDetail.transform;
            PanelLanguage_Ranking language = Add<PanelLanguage_Ranking>("PanelLanguage_Ranking");
            // The language component's own reward widget is destroyed and replaced by the
            // ranking's lbTitle, so text it sets there lands on that title.
            GameObject.Destroy(language.reward.gameObject);
            language.reward = ranking.lbTitle;
            Hide(ranking.panelFriendDetail);
        });
        Host.RegisterScene("MailBox", () =>
        {
            PanelPublic_MailBox mail = Add<PanelPublic_MailBox>("MailBox");
            // The default noti and reward objects are destroyed, and fresh components on panelNoti
            // and panelReward take their places; noti must be set before its scroll view's
            // populator is linked to its table.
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
            // Eight 1x1 sprites fill the cue skin cache, one per slot.
            lucky.cueCache.skinies = new Sprite[8];
            for (int i = 0; i < lucky.cueCache.skinies.Length; i++)
            {
                lucky.cueCache.skinies[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            }
            // the wheel, its labels and the spin button (the arrow, with its collider), with the tutorial hint beside it as child 3
            GameObject.Destroy(lucky.col.gameObject);
            lucky.col = lucky.sMuiTen.gameObject.AddComponent<BoxCollider>();
            // The child index used below depends on how many fields this pattern moves in and on
            // the children mamObject already had.
            Into(lucky.mamObject, lucky, "wheelLabel|sVongQuay|sMuiTen");
            lucky.mamObject.transform.GetChild(3).name = "tutorialHint";
            Hide(lucky.blocker, lucky.panelReward, lucky.panelFlyGold);
            Add<TutorialBida>("TutorialBida");
        });
        Host.RegisterScene("Shop", () =>
        {
            ShopGold shop = Add<ShopGold>("ShopGold");
            shop.gameObject.AddComponent<BillingAndroidIOS>();
            // Array order sets each button's index and name: buttonBuyGoldCard[4] is
            // ButtonCardSMS, and all nine go under tableGoldCard.
            string[] cards = { "Viettel", "Mobile", "Vina", "FPT", "SMS", "GoogleBilling", "WPBilling", "IOS", "BIT" };
            shop.buttonBuyGoldCard = new GameObject[cards.Length];
            for (int i = 0; i < cards.Length; i++)
            {
                shop.buttonBuyGoldCard[i] = new GameObject("ButtonCard" + cards[i]);
                shop.buttonBuyGoldCard[i].transform.parent = shop.tableGoldCard.transform;
            }
            Into(shop.panelDialogBuy, shop, "titleDialogCard|inputCardNumber|inputSeriNumber");
            Into(shop.panelDialogBuySMS, shop, "inputSMSNumber");
            // Both buy dialogs start hidden, holding the inputs moved in above.
            Hide(shop.panelDialogBuy, shop.panelDialogBuySMS);
            Add<MessageGameplayControl>("MessageGameplayControl");
            Add<ShopGame>("ShopGame");
        });
        Host.RegisterScene("Help", () =>
        {
            Help help = Add<Help>("Help");
            LanguageHelpIntro language = Add<LanguageHelpIntro>("LanguageHelpIntro");
            // labelButtonIntro matches only this pattern, since labelButton\w+Intro$ on the next
            // line needs at least one character before Intro.
            Into(help.panelHelp, language, "labelButton(Comment|Intro|HotlineHelp|Send)$|labelTitleHelp|labelPHChat");
            Into(help.panelIntro, language, @"labelButton\w+Intro$|labelTitleIntro|label(Version|Date|Code|File|Language|Dev|Copy)");
            // label\w*Hotline$ takes names ending in Hotline, so labelButtonHotlineHelp, which
            // ends in Help, stays in the help panel.
            Into(help.panelHotline, language, @"label\w*Hotline$|labelButtonCall");
            Into(help.panelHotline, help, "groupHotLine");
        });
        Host.RegisterScene("Gameplay", () =>
        {
            InvitePlay invite = Add<InvitePlay>("InvitePlay");
            // The invite list's populator gets the InvitePlay object as its shopObj.
            invite.scrollViewInVitePlay.GetComponent<InfiniteListPopulator>().shopObj = invite.gameObject;
            Add<LanguageInvitePlay>("LanguageInvitePlay").transform.parent = invite.transform;
            PublicPortal();
        });
        // Four scenes share one builder: a portal plus a NotiMessage.
        foreach (string name in new[] { "ChonPhong", "InfoAcc", "Friend", "ChangeAwardP" })
        {
            Host.RegisterScene(name, () =>
            {
                PublicPortal();
                Add<NotiMessage>("NotiMessage");
            });
        }
        Host.RegisterScene("Tala", () =>
        {
            PanelMenu menu = Add<PanelMenu>("PanelMenu");
            // PanelTala is added before the panel is moved to the root and hidden.
            menu.talaPanel.AddComponent<PanelTala>();
            menu.talaPanel.transform.parent = null; // a panel beside the menu, not inside it
            Hide(menu.talaPanel);
        });
    }
}
