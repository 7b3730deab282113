// The twelve UI panel prefabs UIManager instantiates, laid out as the scripts look them up: most
// content is blank children named after the fields; cells, tabs and lists are built here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    internal static class Panels
    {
        /// <summary>
        /// Indexed by (int)PanelType, so the order of these twelve types must match the enum's
        /// order.
        /// </summary>
        private static readonly Type[] s_Types =
        {
            typeof(Panel_Open), typeof(Panel_InGame), typeof(Panel_Pause), typeof(Panel_Fail), typeof(Panel_Revive),
            typeof(Panel_Challenge), typeof(Panel_Level), typeof(Panel_Skin), typeof(Panel_ShowItems),
            typeof(Panel_GetItems), typeof(Panel_LookVideo), typeof(Panel_Combo)
        };

        /// <summary>
        /// The panel object is named Panel_ plus the type, and its script is chosen from s_Types.
        /// Extra children are made only for the types in the switch. Scene.Fill runs last, so the
        /// fields set here are already in place when it fills the rest.
        /// </summary>
        public static PanelView Build(PanelType type)
        {
            GameObject go = Scene.MakeUI("Panel_" + type, null);
            PanelView panel = (PanelView)go.AddComponent(s_Types[(int)type]);
            switch (type)
            {
                case PanelType.InGame:
                    // One object holds both the Text and the TimeDown, and TimeDown's m_timeText
                    // is wired to that same Text; the timer starts hidden.
                    GameObject timer = Scene.MakeUI("m_timeDown", go.transform, typeof(Text), typeof(TimeDown));
                    Scene.Set(timer.GetComponent<TimeDown>(), "m_timeText", timer.GetComponent<Text>());
                    Scene.Set(panel, "m_timeDown", timer.GetComponent<TimeDown>());
                    timer.SetActive(false);
                    break;
                case PanelType.Challenge:
                    BuildChallenge((Panel_Challenge)panel);
                    break;
                case PanelType.Skin:
                    BuildSkin((Panel_Skin)panel);
                    break;
                case PanelType.GetItems:
                    BuildGetItems((Panel_GetItems)panel);
                    break;
                case PanelType.ShowItems:
                    // Indexed by id - 1: item 1 is the first sprite.
                    Sprite[] icons = new Sprite[80];
                    for (int i = 0; i < icons.Length; i++)
                    {
                        icons[i] = Scene.Blank<Sprite>("item_" + (i + 1));
                    }
                    Scene.Set(panel, "m_sprites", icons);
                    break;
                case PanelType.Combo:
                    // Ten sprites named digit_0 to digit_9, so a digit's value is its index.
                    Scene.Set(panel, "m_sprites", Sprites("digit_", 10));
                    break;
            }
            Scene.Fill(panel);
            return panel;
        }

        /// <summary>
        /// Names run from prefix0 upward, one sprite per index.
        /// </summary>
        private static Sprite[] Sprites(string prefix, int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++)
            {
                sprites[i] = Scene.Blank<Sprite>(prefix + i);
            }
            return sprites;
        }

        /// <summary>
        /// The reward panel: the unlocked item's content (its image, condition and the back and equip
        /// buttons) sits in m_ItemsPanel, shown instead of the coin reward's m_Panel.
        /// </summary>
        private static void BuildGetItems(Panel_GetItems panel)
        {
            // One entry for each item id from 1 to 80, each with a blank sprite named item_ plus
            // the id.
            List<ItemDetal> items = new List<ItemDetal>();
            for (int id = 1; id <= 80; id++)
            {
                items.Add(new ItemDetal { Id = id, Sprite = Scene.Blank<Sprite>("item_" + id) });
            }
            Scene.Set(panel, "m_Items", items.ToArray());
            // The image, the two texts and the button layer all sit under m_ItemsPanel. The equip
            // text is a child of the equip button.
            GameObject item = Scene.MakeUI("m_ItemsPanel", panel.transform);
            Scene.Set(panel, "m_ItemsPanel", item.transform);
            Scene.Set(panel, "m_ItemImage", Scene.MakeUI("m_ItemImage", item.transform, typeof(Image)).GetComponent<Image>());
            Scene.Set(panel, "m_describText", Scene.MakeUI("m_describText", item.transform, typeof(Text)).GetComponent<Text>());
            Scene.Set(panel, "m_context", Scene.MakeUI("m_context", item.transform, typeof(Text)).GetComponent<Text>());
            GameObject buttons = Scene.MakeUI("m_BtnLayer", item.transform);
            Scene.Set(panel, "m_BtnLayer", buttons.transform);
            Scene.Set(panel, "m_backBtn", Scene.MakeUI("m_backBtn", buttons.transform, typeof(Image), typeof(Button)).GetComponent<Button>());
            GameObject equip = Scene.MakeUI("m_equipBtn", buttons.transform, typeof(Image), typeof(Button));
            Scene.Set(panel, "m_equipBtn", equip.GetComponent<Button>());
            Scene.Set(panel, "m_equipText", Scene.MakeUI("m_equipText", equip.transform, typeof(Text)).GetComponent<Text>());
        }

        /// <summary>A scrolling list: ShowLevels reveals its cells, the ScrollRect has a vertical bar.</summary>
        private static ShowLevels List(GameObject go)
        {
            // Cells are kept in LevelObject with 150 units between columns and between lines. The
            // ScrollRect's vertical bar is a Scrollbar child of the same object.
            ShowLevels show = go.AddComponent<ShowLevels>();
            show.LevelObject = new List<GameObject>();
            show.ColumnSpace = 150;
            show.LineSpace = 150;
            ScrollRect scroll = go.AddComponent<ScrollRect>();
            scroll.verticalScrollbar = Scene.MakeUI("Scrollbar", go.transform, typeof(Scrollbar)).GetComponent<Scrollbar>();
            return show;
        }

        /// <summary>
        /// Each cell is an Image child of the list, carries the requested script and is appended to
        /// LevelObject, so the cells keep the order they were made in.
        /// </summary>
        private static T Cell<T>(string name, ShowLevels list) where T : MonoBehaviour
        {
            GameObject cell = Scene.MakeUI(name, list.transform, typeof(Image));
            T component = cell.AddComponent<T>();
            list.LevelObject.Add(cell);
            return component;
        }

        private static void BuildChallenge(Panel_Challenge panel)
        {
            ShowLevels list = List(panel.gameObject);
            // The two arrays are paired by index: level 1 is common with 6, level 2 allPerfect
            // with 7, level 3 somePerfect with 5.
            string[] conditions = { "common", "allPerfect", "somePerfect" };
            string[] numbers = { "6", "7", "5" };
            LevelInfo[] levels = new LevelInfo[conditions.Length];
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = Cell<LevelInfo>("Level_" + (i + 1), list);
                levels[i].id = i + 1;
                levels[i].describe = "Challenge_" + conditions[i];
                levels[i].Number = numbers[i];
                // Fill runs before the marker images are read, because this method does not set
                // m_newImgae or m_finishImage itself.
                Scene.Fill(levels[i]);
                // The markers carry art so that `show` lists them while they are up.
                ((Image)Scene.Get(levels[i], "m_newImgae")).sprite = Scene.Blank<Sprite>("level_new");
                ((Image)Scene.Get(levels[i], "m_finishImage")).sprite = Scene.Blank<Sprite>("level_finish");
            }
            panel.levels = levels;
            // The panel's m_scrollRect is the ScrollRect that List added to the panel's own
            // object.
            Scene.Set(panel, "m_scrollRect", panel.GetComponent<ScrollRect>());
        }

        private static void BuildSkin(Panel_Skin panel)
        {
            // Tab icons and pages are paired by index: page 0 holds balls, 1 rings, 2 effects and
            // 3 coin packs.
            string[] tabs = { "Ball", "Ring", "Effect", "Coin" };
            GameObject[] icons = new GameObject[tabs.Length];
            GameObject[] pages = new GameObject[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                icons[i] = Scene.MakeUI(tabs[i] + "Icon", panel.transform, typeof(Image));
                pages[i] = Scene.MakeUI(tabs[i] + "Page", panel.transform);
            }
            panel.ItemIcon = icons;
            panel.ItemPanel = pages;

            ShowLevels balls = List(pages[0]);
            List<BallSkinInfo> ballCells = new List<BallSkinInfo>();
            for (int i = 0; i < Catalogue.BallCount; i++)
            {
                BallSkinInfo cell = Cell<BallSkinInfo>("Ball_" + (i + 1), balls);
                // The arguments to Skin match those in Catalogue.Fill, so each cell's detail
                // equals the item manager's: ball i + 1 uses index i.
                cell.m_Detail = Catalogue.Skin(i + 1, i);
                Scene.Fill(cell);
                ballCells.Add(cell);
            }
            panel.ballsInfo = ballCells.ToArray();

            ShowLevels rings = List(pages[1]);
            List<RingSkinInfo> ringCells = new List<RingSkinInfo>();
            for (int i = 0; i < Catalogue.RingCount; i++)
            {
                RingSkinInfo cell = Cell<RingSkinInfo>("Ring_" + (Catalogue.FirstRing + i), rings);
                // Ring ids start at 31, while the Skin index carries on from 30, so the ring
                // prices and conditions continue the ball sequence.
                cell.m_Detail = Catalogue.Skin(Catalogue.FirstRing + i, Catalogue.BallCount + i);
                Scene.Fill(cell);
                ringCells.Add(cell);
            }
            panel.ringsInfo = ringCells.ToArray();

            ShowLevels coins = List(pages[3]);
            List<SellInfo> packs = new List<SellInfo>();
            foreach (SellDetail detail in Catalogue.Packs())
            {
                // Each coin cell is named after its pack id, for example coin_pack_1, which click
                // can then use as a path suffix.
                SellInfo cell = Cell<SellInfo>(detail.id, coins);
                cell.sellDetail = detail;
                Scene.Fill(cell);
                packs.Add(cell);
            }
            panel.sellInfo = packs.ToArray();

            GameObject effectGo = Scene.MakeUI("Effects", pages[2].transform);
            EffectSkinInfo effects = effectGo.AddComponent<EffectSkinInfo>();
            // The order of this array fixes the ids. Fire is t = 1, so its colour value 2 gives id
            // 45 + 6 + 2 = 53 at price EffectPrice(1) = 40.
            ParticleType[] types = { ParticleType.Acid, ParticleType.Fire, ParticleType.Star, ParticleType.Heart, ParticleType.Bubble, ParticleType.Spark };
            Effect_TypePanel[] typePanels = new Effect_TypePanel[types.Length];
            for (int t = 0; t < types.Length; t++)
            {
                GameObject page = Scene.MakeUI(types[t] + "Type", effectGo.transform);
                Effect_TypePanel typePanel = page.AddComponent<Effect_TypePanel>();
                Scene.Set(typePanel, "m_particleType", types[t]);
                Scene.Set(typePanel, "m_skin", effects);
                // There is one button per ParticleColor value, named type_colour, each with a
                // child "mask". The button is stored in the type panel's field "m_" plus the
                // colour name.
                foreach (ParticleColor color in Enum.GetValues(typeof(ParticleColor)))
                {
                    GameObject colorGo = Scene.MakeUI(types[t] + "_" + color, page.transform, typeof(Image), typeof(Button), typeof(Effect_ColorBtn));
                    Effect_ColorBtn btn = colorGo.GetComponent<Effect_ColorBtn>();
                    btn.id = Catalogue.FirstEffect + 6 * t + (int)color;
                    btn.price = Catalogue.EffectPrice(t);
                    btn.particleColor = color;
                    btn.colorBtn = colorGo.GetComponent<Button>();
                    btn.mask = Scene.MakeUI("mask", colorGo.transform);
                    Scene.Set(typePanel, "m_" + color, btn);
                }
                typePanels[t] = typePanel;
            }
            effects.type = typePanels;
            panel.effectsInfo = effects;
            // Fill runs only after the type panels are assigned to effects.
            Scene.Fill(effects);
        }
    }
}
