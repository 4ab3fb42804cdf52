/*
 * Builds the scenes in code. Register gives the host one builder per scene name. Each builder
 * clears roots, then creates the object tree with its components, field values, colliders,
 * animation clips and button listeners; the main builder finally wires the GameMaster. Find and
 * Boss look objects up by slash path from roots, which Program uses for its commands. Templates
 * sit under an inactive holder, and two objects are also registered as loadable resources.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scene files that did not come with the scripts: the objects of the scenes
/// "Main" and "Reset", their components and inspector values, the prefabs, the animation clips with
/// their events, and the buttons' listeners. Missing art is blank placeholder sprites.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Top-level objects of the scene built last; each builder clears it first, so lookups only see
    /// the current scene.
    /// </summary>
    public static readonly List<GameObject> roots = new List<GameObject>();

    public static void Register()
    {
        Host.AddScene("Main", BuildMain);
        Host.AddScene("Reset", BuildReset);
    }

    public static GameObject Find(string path)
    {
        // The first segment names a root and the rest goes whole to FindChild: "Main/BossPoint"
        // gives root "Main" and child path "BossPoint". A bare "Main" returns the root itself, and
        // an unknown root gives null.
        string[] parts = path.Split('/', 2);
        GameObject root = roots.Find(r => r.name == parts[0]);
        if (root == null || parts.Length == 1)
        {
            return root;
        }
        Transform t = root.transform.FindChild(parts[1]);
        return t == null ? null : t.gameObject;
    }

    public static Enemy Boss()
    {
        GameObject point = Find("Main/BossPoint");
        // Looks below BossPoint because GameMaster parents each new boss there; the result is null
        // while no boss is present.
        return point == null ? null : point.GetComponentInChildren<Enemy>();
    }

    static void BuildReset()
    {
        roots.Clear();
        Root("ResetMaster").AddComponent<ResetMaster>();
    }

    static void BuildMain()
    {
        roots.Clear();

        // Prefabs live under an inactive holder.
        GameObject prefabs = Root("Prefabs");
        // Deactivating the holder keeps the templates out of play and out of Program's walk, while
        // they can still be copied and pooled.
        prefabs.SetActive(false);
        // Only the hero template gets heroBool true; the sub unit template, registered under
        // "SubUnit/SubUnit", gets false.
        GameObject hero = Unit(prefabs, "Hero", new Status { unitName = "勇者" }, true);
        Host.AddResource("SubUnit/SubUnit", Unit(prefabs, "SubUnit", new Status { unitName = "仲間" }, false));
        GameObject boss = Obj(prefabs, "Boss");
        // The boss gets its own tag, distinct from the "Enemy" tag of the sub stage enemies.
        boss.tag = "MainEnemy";
        boss.AddComponent<Enemy>().status = new Status { unitName = "ボス" };
        Box(boss, 1f, 1.5f, false);
        boss.AddComponent<Rigidbody2D>();
        // The Death clip fires SelfDestroy after one second; GameMaster.Update then finds its boss
        // reference null and builds the next boss.
        Clips(boss, ("Hit", 0.2f, null), ("Death", 1f, "SelfDestroy"));
        // Three floating-text templates in the order GameMaster reads them: index 0 my text, 1
        // enemy text, 2 gold text. Each clip ends in SelfSetActiveFalse, so a shown text hides
        // itself after one second and its pool can hand it out again.
        var texts = new GameObject[3];
        string[] textNames = { "MyText", "EnemyText", "GoldText" };
        for (int i = 0; i < 3; i++)
        {
            texts[i] = Obj(prefabs, textNames[i]);
            texts[i].AddComponent<Text>();
            texts[i].AddComponent<GoldTextObject>();
            texts[i].AddComponent<AnimSelfClose>();
            Clips(texts[i], ("", 1f, "SelfSetActiveFalse"));
        }
        GameObject createEffect = Obj(prefabs, "CreateEffect");
        createEffect.AddComponent<AnimSelfClose>();
        Clips(createEffect, ("", 0.5f, "SelfSetActiveFalse"));
        Add<SpriteRenderer>(createEffect, "Sprite");
        GameObject treasureGet = Obj(prefabs, "TreasureGet");
        treasureGet.AddComponent<AnimSelfClose>();
        // Unlike the effects that only hide, this one ends in SelfDestroy.
        Clips(treasureGet, ("", 1f, "SelfDestroy"));
        Add<SpriteRenderer>(treasureGet, "TreasureGetAnim");
        Host.AddResource("Treasure/TreasureGet", treasureGet);

        GameObject master = Root("GameMaster");
        GameMaster gameMaster = master.AddComponent<GameMaster>();
        master.AddComponent<AudioSource>();
        master.AddComponent<SoundManager>().seList = new[] { new AudioClip { name = "se0" }, new AudioClip { name = "se1" }, new AudioClip { name = "se2" } };
        master.AddComponent<AdmobManager>();
        KakinManager kakin = master.AddComponent<KakinManager>();
        kakin.kakinItemList = new[] { new KakinItem { productName = "orb10", amount = 10 }, new KakinItem { productName = "orb60", amount = 60 } };

        // The main area (the display that shakes) and the sub area below it.
        GameObject main = Root("Main");
        // Raising the main area by 5 leaves the sub area, built at the origin, below it; this is
        // the object GameMaster.ShakeDisplay shakes.
        main.transform.localPosition = new Vector3(0, 5, 0);
        GameObject units = Obj(main, "Units");
        // Positions along the lane: spawn at x -3, boss point at 2, the floor at 2 and slightly
        // lower, the chest at -1.5, the right wall at 4 and the left edge at -6.
        GameObject spawn = Obj(main, "SpawnPoint", -3);
        GameObject bossPoint = Obj(main, "BossPoint", 2);
        GameObject floor = Obj(main, "Floor", 2, -0.6f);
        floor.tag = "Floor";
        Box(floor, 3f, 0.5f, false);
        TreasureObject mainChest = Chest(main, "Treasure", 0, "Treasure");
        GameObject subRight = Obj(main, "SubRight", 4);
        // SubRight and the sub stage's SubLastRight are both given the main spawn point.
        subRight.AddComponent<SubRight>().createPoint = spawn;
        Box(subRight, 0.2f, 3f, false);
        Edge(main);
        GameObject effectCanvas = Obj(main, "EffectCanvas");
        GameObject bullets = Obj(main, "Skill2Effect");
        bullets.AddComponent<AnimSelfClose>();
        Clips(bullets, ("", 5f, "SelfSetActiveFalse"));
        // Five trigger bullets at x -3, -3.5, -4, -4.5 and -5, under a holder that is deactivated
        // after building and serves as skill effect 2.
        for (int i = 0; i < 5; i++)
        {
            Box(Obj(bullets, "Bullet" + i, -3 - i * 0.5f), 0.2f, 0.2f, true).gameObject.AddComponent<Bullet>();
        }
        bullets.SetActive(false);

        GameObject sub = Root("Sub");
        GameObject stageObject = Obj(sub, "SubStage");
        Obj(stageObject, "MainUnitCreateButton").AddComponent<Button>();
        Label(stageObject, "Text", "");
        var enemies = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // Sub enemies stand at x 0, 0.8 and 1.6, and the -1 x scale mirrors them. Their order
            // is the subEnemyList order that GameMaster checks to reset a clear.
            GameObject enemy = Obj(stageObject, "Enemy" + i, i * 0.8f);
            enemy.tag = "Enemy";
            enemy.transform.localScale = new Vector3(-1, 1, 1);
            enemy.AddComponent<Image>();
            Box(enemy, 0.4f, 2f, false);
            enemy.AddComponent<SubEnemy>().status = new Status();
            Obj(Obj(enemy, "HpBarBG"), "SubBar");
            enemies[i] = enemy.transform;
        }
        SubStage subStage = stageObject.AddComponent<SubStage>();
        subStage.subEnemyList = enemies;
        // objectIndex 0 marks the main chest and 1 the sub stage chest, and each chest gets its
        // own tag.
        subStage.treasureObject = Chest(stageObject, "SubTreasure", 1, "SubTreasure").gameObject;
        // The clear flag at x 2.6 is a trigger, while SubLastRight at 3.4 is a solid wall.
        Box(Obj(stageObject, "ClearFlag", 2.6f), 0.2f, 3f, true).gameObject.AddComponent<SubClearFlag>();
        GameObject lastRight = Obj(stageObject, "SubLastRight", 3.4f);
        lastRight.AddComponent<SubLastRight>().goToMainPoint = spawn;
        Box(lastRight, 0.2f, 3f, false);
        GameObject createPoint = Obj(stageObject, "CreatePoint", -3);
        Edge(stageObject);
        GameObject subEffectCanvas = Obj(sub, "SubEffectCanvas");

        GameObject canvas = Root("Canvas");
        GameObject headerObject = Obj(canvas, "Header");
        Header header = headerObject.AddComponent<Header>();
        header.goldText = Label(headerObject, "Gold", "");
        header.mainEnemyHpBar = Obj(Obj(headerObject, "BossHp"), "Bar");

        GameObject footer = Obj(canvas, "Footer");
        FooterContents footerContents = footer.AddComponent<FooterContents>();
        // Five tabs match the five flags of FooterContents.footerButtonNewBool, which switches
        // each tab's NEW label on or off every frame. Each label shows the Japanese name and
        // carries its English text for LocalizeTextBox.
        string[] tabNames = { "勇者", "仲間", "スキル", "アイテム", "ショップ" };
        string[] tabEnglish = { "Hero", "Helpers", "Skills", "Items", "Shop" };
        footerContents.newImageList = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject tab = Obj(footer, "Tab" + i);
            tab.AddComponent<Button>();
            footerContents.newImageList[i] = Label(tab, "New", "NEW").gameObject;
            Label(tab, "Label", tabNames[i]).gameObject.AddComponent<LocalizeTextBox>().englishText = tabEnglish[i];
        }

        GameObject heroRow = Obj(canvas, "Hero");
        ContentUnit contentUnit = heroRow.AddComponent<ContentUnit>();
        // Only the name and move speed are set here; ContentUnit.Init rebuilds the status from the
        // saved hero level every frame.
        contentUnit.status = new Status { unitName = "勇者", kiso_moveSpeed = 1f };
        contentUnit.unitPrefab = hero;
        contentUnit.mainArea = units.transform;
        contentUnit.mainCreatePoint = spawn.transform;
        RowParts(heroRow, contentUnit);

        GameObject helpers = Obj(canvas, "Helpers");
        GameObject list = Obj(helpers, "List");
        // Rows are 600 by 100, with 10 units between rows and above the first one.
        GridLayoutGroup grid = list.AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(600, 100);
        grid.spacing = new Vector2(0, 10);
        grid.padding.top = 10;
        ((RectTransform)list.transform).sizeDelta = new Vector2(600, 0);
        list.AddComponent<ScrollContent>();
        string[] helperCosts = { "100", "3000", "50000" };
        for (int i = 0; i < 3; i++)
        {
            // Helper templates go under the inactive holder like the hero, each with its index, a
            // 10-second create interval and its cost as a string.
            GameObject template = Unit(prefabs, "Helper" + i, new Status { unitName = "仲間" + i, unitIndex = i, createInterval = 10f, cost_string = helperCosts[i], kiso_moveSpeed = 1f }, false);
            GameObject row = Obj(list, "Row" + i);
            SubUnitContent content = row.AddComponent<SubUnitContent>();
            content.subUnitObject = template;
            // RowParts takes a ContentUnit, so a helper row gets the same level text, stats and
            // three level-up buttons as the hero row.
            RowParts(row, content);
            content.intervalText = Label(row, "Interval", "").gameObject;
            content.createBar = Obj(row, "Bar");
            content.infoClosePanel = Label(row, "Closed", "？？？").gameObject;
            content.newImage = Label(row, "New", "NEW").gameObject;
        }
        helpers.AddComponent<SubUnitMaster>().subUnitParent = list;

        GameObject skills = Obj(canvas, "Skills");
        GameObject skillRows = Obj(canvas, "SkillRows");
        GameObject effects = Obj(canvas, "Effects");
        GameObject skill4Dialog = Obj(canvas, "Skill4Dialog");
        Skill4Dialog skill4 = skill4Dialog.AddComponent<Skill4Dialog>();
        Label(skill4Dialog, "Text", "休憩をはさみオーブを獲得しますか？");
        Btn(skill4Dialog, "Yes", skill4.KoukokuStart);
        Btn(skill4Dialog, "No", skill4.SelfClose);
        skill4Dialog.SetActive(false);
        // Skill effects by index: two new holders, the bullet holder and the ad dialog. The first
        // two are deactivated next, so all four start hidden.
        GameObject[] skillEffects = { Obj(effects, "Skill0Effect"), Obj(effects, "Skill1Effect"), bullets, skill4Dialog };
        skillEffects[0].SetActive(false);
        skillEffects[1].SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            GameObject buttonObject = Obj(skills, "Skill" + i);
            Button button = buttonObject.AddComponent<Button>();
            // skillIndex i pairs this button with skill row i, which keeps the button as its
            // skillButton.
            SkillButton skillButton = buttonObject.AddComponent<SkillButton>();
            skillButton.skillIndex = i;
            skillButton.noneGetImage = Label(buttonObject, "None", "？").gameObject;
            skillButton.newImage = Label(buttonObject, "New", "NEW").gameObject;
            skillButton.newImage.SetActive(false);
            skillButton.timeText = Label(buttonObject, "Time", "");
            button.onClick.AddListener(skillButton.PressSkillButton);

            GameObject row = Obj(skillRows, "Row" + i);
            ContentSkill contentSkill = row.AddComponent<ContentSkill>();
            contentSkill.index = i;
            contentSkill.maxLevel = -1;
            contentSkill.skillButton = buttonObject;
            contentSkill.levelText = Label(row, "Level", "");
            contentSkill.discText = Label(row, "Disc", "");
            contentSkill.costText = Label(row, "Cost", "");
            contentSkill.levelUpButton = Btn(row, "LevelUp", contentSkill.SkillLevelUpButton);
        }

        GameObject abilities = Obj(canvas, "Abilities");
        for (int i = 0; i < 4; i++)
        {
            GameObject row = Obj(abilities, "Row" + i);
            ContentAbility ability = row.AddComponent<ContentAbility>();
            ability.index = i;
            ability.levelText = Label(row, "Level", "");
            ability.discText = Label(row, "Disc", "");
            ability.costText = Label(row, "Cost", "");
            ability.levelUpButton = Btn(row, "LevelUp", ability.AbilityLevelUpButton);
        }

        GameObject otherDialogObject = Obj(canvas, "OtherDialog");
        OtherDialog otherDialog = otherDialogObject.AddComponent<OtherDialog>();
        otherDialog.titleText = Label(otherDialogObject, "Title", "");
        otherDialog.discText = Label(otherDialogObject, "Disc", "");
        otherDialog.image = Add<Image>(otherDialogObject, "Image");
        Btn(otherDialogObject, "Close", otherDialog.SelfClose);
        otherDialogObject.SetActive(false);
        GameObject shop = Obj(canvas, "Shop");
        // Prices and descriptions by row index. Row 2 also gets Gacya and the "Gacya" clip that
        // its StartGacyaAnim triggers on this row's Animator.
        int[] prices = { 5, 3, 10, 10 };
        string[] shopTexts = { "", "スキルの待ち時間をなくす。", "強い勇者を召喚する。", "アイテムを1つ獲得する。" };
        for (int i = 0; i < 4; i++)
        {
            GameObject row = Obj(shop, "Row" + i);
            OtherContent other = row.AddComponent<OtherContent>();
            other.index = i;
            other.amount = prices[i];
            other.discText = Label(row, "Disc", shopTexts[i]);
            other.image = Add<Image>(row, "Image").gameObject;
            other.image.GetComponent<Image>().sprite = Resources.Load<Sprite>("Shop/" + i);
            other.amountText = Label(row, "Amount", "");
            other.otherDialog = otherDialogObject;
            other.button = Btn(row, "Buy", other.UseTicket);
            if (i == 2)
            {
                row.AddComponent<Gacya>();
                Clips(row, ("Gacya", 1f, null));
            }
        }
        // The two buttons pass indices 0 and 1, matching the two entries of kakinItemList.
        Btn(shop, "Kakin0", () => kakin.PressKakin(0));
        Btn(shop, "Kakin1", () => kakin.PressKakin(1));

        GameObject items = Obj(canvas, "Items");
        ItemMaster itemMaster = items.AddComponent<ItemMaster>();
        itemMaster.itemContentsList = new GameObject[30];
        // Each public static field of ItemMaster becomes an item row, parsed from its name.
        // "Item17_MainSuperCreateRate3" loses its first four characters, splits at the first
        // underscore into 17 and "MainSuperCreateRate3", and fills slot 17. A number of 30 or more
        // falls outside itemContentsList, and a name without a number there makes int.Parse throw.
        foreach (System.Reflection.FieldInfo field in typeof(ItemMaster).GetFields())
        {
            if (field.IsStatic)
            {
                string[] parts = field.Name.Substring(4).Split('_', 2);
                int i = int.Parse(parts[0]);
                ItemContent item = Obj(items, "Row" + i).AddComponent<ItemContent>();
                item.itemName = parts[1];
                // description holds the full field name, prefix included.
                item.description = field.Name;
                item.image = Resources.Load<Sprite>("Item/" + i);
                itemMaster.itemContentsList[i] = item.gameObject;
            }
        }
        itemMaster.itemGetButtonObject = Btn(items, "GetButton", itemMaster.CallGetItem);
        itemMaster.treasureImageList = new[] { Resources.Load<Sprite>("Treasure/1"), Resources.Load<Sprite>("Treasure/2"), Resources.Load<Sprite>("Treasure/3") };
        itemMaster.ticketImage = Resources.Load<Sprite>("Ticket");

        GameObject resetDialogObject = Obj(canvas, "ResetDialog");
        ResetDialog resetDialog = resetDialogObject.AddComponent<ResetDialog>();
        Label(resetDialogObject, "Text", "リセットしますか？");
        Btn(resetDialogObject, "Yes", resetDialog.ResetGame);
        Btn(resetDialogObject, "No", resetDialog.SelfClose);
        resetDialogObject.SetActive(false);
        GameObject resetRow = Obj(canvas, "Reset");
        ContentReset contentReset = resetRow.AddComponent<ContentReset>();
        // ContentReset keeps the hidden dialog as its confirmDialog.
        contentReset.confirmDialog = resetDialogObject;
        contentReset.costText = Label(resetRow, "Cost", "");
        contentReset.button = Btn(resetRow, "Button", contentReset.PressResetButton);

        GameObject review = Obj(canvas, "Review");
        Btn(review, "Button", review.AddComponent<ReviewContent>().OpenReviewPage);

        GameObject news = Obj(canvas, "NewsDialog");
        NewsDialog newsDialog = news.AddComponent<NewsDialog>();
        newsDialog.image = Add<Image>(news, "Image");
        newsDialog.titleText = Label(news, "Title", "");
        newsDialog.discText = Label(news, "Disc", "");
        newsDialog.rareText = Label(news, "Rare", "");
        // Close only hides the dialog; the texts and image it was given stay.
        Btn(news, "Close", () => news.SetActive(false));
        news.SetActive(false);

        GameObject goldGetEffect = Obj(canvas, "GoldGetEffect");
        goldGetEffect.AddComponent<AnimSelfClose>();
        Clips(goldGetEffect, ("", 1f, "SelfSetActiveFalse"));
        Label(goldGetEffect, "Text", "GOLD GET!");
        goldGetEffect.SetActive(false);

        // All objects exist before GameMaster gets its references; its Awake copies them into
        // statics and builds the pools from the text and effect templates.
        gameMaster.effectCanvasObject = effectCanvas.transform;
        gameMaster.subEffectCanvasObject = subEffectCanvas.transform;
        gameMaster.subCreatePointObject = createPoint.transform;
        gameMaster.myTextPrefab = texts[0];
        gameMaster.enemyTextPrefab = texts[1];
        gameMaster.goldTextPrefab = texts[2];
        gameMaster.createEffectPrefab = createEffect;
        gameMaster.contentUnit = contentUnit;
        gameMaster.subStage = subStage;
        gameMaster.mainTreasure = mainChest;
        gameMaster.bossPrefab = boss;
        gameMaster.bossPoint = bossPoint.transform;
        gameMaster.display = main;
        gameMaster.goldGetEffect = goldGetEffect;
        gameMaster.newsDialog = news;
        gameMaster.skillEffectList = skillEffects;
    }

    static GameObject Unit(GameObject parent, string name, Status status, bool heroBool)
    {
        GameObject unit = Obj(parent, name);
        Character character = unit.AddComponent<Character>();
        character.status = status;
        character.heroBool = heroBool;
        // Sprites load from "<name>/0" to "<name>/2", so each template reads its own folder.
        character.imageList = new[] { Resources.Load<Sprite>(name + "/0"), Resources.Load<Sprite>(name + "/1"), Resources.Load<Sprite>(name + "/2") };
        Box(unit, 0.3f, 0.3f, false);
        unit.AddComponent<Rigidbody2D>();
        // Hit and Death clips end by calling HitAnimEnd and DeathAnimEnd on the unit.
        Clips(unit, ("Hit", 0.4f, "HitAnimEnd"), ("Death", 0.5f, "DeathAnimEnd"));
        Add<SpriteRenderer>(unit, "ChildSprite");
        return unit;
    }

    static TreasureObject Chest(GameObject parent, string name, int objectIndex, string tag)
    {
        GameObject chest = Obj(parent, name, -1.5f);
        chest.tag = tag;
        Box(chest, 0.3f, 2f, true);
        Add<SpriteRenderer>(chest, "TreasureImage");
        TreasureObject treasure = chest.AddComponent<TreasureObject>();
        treasure.objectIndex = objectIndex;
        return treasure;
    }

    // The left edge, where units are taken out.
    static void Edge(GameObject parent)
    {
        // The trigger at x -6 carries the Destroyer.
        Box(Obj(parent, "Destroyer", -6), 0.2f, 3f, true).gameObject.AddComponent<Destroyer>();
    }

    static void RowParts(GameObject row, ContentUnit content)
    {
        content.unitImage = Add<Image>(row, "Image").gameObject;
        content.unitLevelText = Label(row, "Level", "");
        content.hpText = Label(row, "Hp", "");
        content.atkText = Label(row, "Atk", "");
        content.costText = Label(row, "Cost", "");
        // The listeners bind the component's virtual methods, so a subclass such as SubUnitContent
        // has its own overrides called.
        content.levelUpButton = Btn(row, "LevelUp", content.UnitLevelUp);
        content.levelUpButtonLeft = Btn(row, "LevelUpX10", content.UnitSuperLevelUpLeft);
        content.levelUpButtonRight = Btn(row, "LevelUpX100", content.UnitSuperLevelUpRight);
    }

    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        roots.Add(go);
        return go;
    }

    /// <summary>
    /// The position is set after parenting, so x and y are relative to the parent.
    /// </summary>
    static GameObject Obj(GameObject parent, string name, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Obj(parent, name).AddComponent<T>();
    }

    static Text Label(GameObject parent, string name, string text)
    {
        Text label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    static GameObject Btn(GameObject parent, string name, UnityAction onClick)
    {
        GameObject go = Obj(parent, name);
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// Returns the collider, so callers can chain on to its gameObject.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float width, float height, bool isTrigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// One Animator holds every given clip; a null method means the clip fires no event.
    /// </summary>
    static void Clips(GameObject go, params (string name, float length, string method)[] clips)
    {
        Animator animator = go.AddComponent<Animator>();
        foreach (var clip in clips)
        {
            animator.AddClip(clip.name, clip.length, clip.method);
        }
    }
}
