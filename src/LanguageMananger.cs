/*
 * Localizes UI text. On Awake the singleton picks a LanguageType from the device language, builds
 * an id-to-text dictionary for it from the TextDataScript asset, and picks the font paired with
 * that language. Static helpers then look ids up and apply text and font to Text components; an
 * unknown id comes back unchanged. These helpers read m_Instance directly, so a LanguageMananger
 * must already have run Awake, or GetInstance must have been called, before any of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// These are the languages the text tables can hold. CheckAndSetUserLanguage maps Unity's
/// SystemLanguage onto them and falls back to English.
/// </summary>
public enum LanguageType
{
    English,
    Afrikaans,
    Arabic,
    Basque,
    Belarusian,
    Bulgarian,
    Catalan,
    Czech,
    Danish,
    Dutch,
    Estonian,
    Faroese,
    Finnish,
    French,
    German,
    Greek,
    Hebrew,
    Hungarian,
    Icelandic,
    Indonesian,
    Italian,
    Japanese,
    Korean,
    Latvian,
    Lithuanian,
    Norwegian,
    Polish,
    Portuguese,
    Romanian,
    Russian,
    SerboCroatian,
    Slovak,
    Slovenian,
    Spanish,
    Swedish,
    Thai,
    Turkish,
    Ukrainian,
    Vietnamese,
    ChineseSimplified,
    ChineseTraditional
}

//多语种切换管理器
public class LanguageMananger : MonoBehaviour {

    /// <summary>
    /// Awake and GetInstance set this; every static helper goes through it.
    /// </summary>
    private static LanguageMananger m_Instance;
    /// <summary>
    /// This stays null when no m_Fonts entry matches the detected language.
    /// </summary>
    private Font m_Font;
    /// <summary>
    /// Built once in Awake, for the detected language only.
    /// </summary>
    private Dictionary<string, string> m_Dictionary;
    private LanguageType m_LanguageType;

    /// <summary>
    /// Pairs a language with its font in the inspector. FixFont uses the first pair whose type
    /// matches.
    /// </summary>
    [System.Serializable]
    public struct LanguageFont {
        public LanguageType type;
        public Font font;
    }

    //字体集合
    [SerializeField]
    LanguageFont[] m_Fonts;

    //Excel转换过来的数据原型
    [SerializeField]
    private TextDataScript m_Data;

    /// <summary>
    /// Any SystemLanguage not listed here keeps the initial English value, as Unknown does
    /// explicitly.
    /// </summary>
    LanguageType CheckAndSetUserLanguage()
    {
        LanguageType type = LanguageType.English;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Afrikaans:      //南非荷兰语
                type = LanguageType.Afrikaans;
                break;
            case SystemLanguage.Arabic:         //阿拉伯语
                type = LanguageType.Arabic;
                break;
            case SystemLanguage.Basque:        //巴斯克语
                type = LanguageType.Basque;
                break;
            case SystemLanguage.Belarusian:     //白俄罗斯语
                type = LanguageType.Belarusian;
                break;
            case SystemLanguage.Bulgarian:      //保加利亚语
                type = LanguageType.Bulgarian;
                break;
            case SystemLanguage.Catalan:        //加泰罗尼亚语
                type = LanguageType.Catalan;
                break;
            case SystemLanguage.Czech:      //捷克语
                type = LanguageType.Czech;
                break;
            case SystemLanguage.Danish:     //丹麦语
                type = LanguageType.Danish;
                break;
            case SystemLanguage.Dutch:      //荷兰语
                type = LanguageType.Dutch;
                break;
            case SystemLanguage.English:    //英语
                type = LanguageType.English;
                break;
            case SystemLanguage.Estonian:   //爱沙尼亚的语言
                type = LanguageType.Estonian;
                break;
            case SystemLanguage.Faroese:    //法罗的发音语言
                type = LanguageType.Faroese;
                break;
            case SystemLanguage.Finnish:        //芬兰的语言
                type = LanguageType.Finnish;
                break;
            case SystemLanguage.French:        //法语
                type = LanguageType.French;
                break;
            case SystemLanguage.German:        //德语
                type = LanguageType.German;
                break;
            case SystemLanguage.Greek:       //希腊的语言
                type = LanguageType.Greek;
                break;
            case SystemLanguage.Hebrew:        //希伯来语
                type = LanguageType.Hebrew;
                break;
            case SystemLanguage.Hungarian:        //匈牙利语
                type = LanguageType.Hungarian;
                break;
            case SystemLanguage.Icelandic:        //冰岛的发音语言
                type = LanguageType.Icelandic;
                break;
            case SystemLanguage.Indonesian:        //印度尼西亚语
                type = LanguageType.Indonesian;
                break;
            case SystemLanguage.Italian:       //意大利语
                type = LanguageType.Italian;
                break;
            case SystemLanguage.Japanese:        //日语
                type = LanguageType.Japanese;
                break;
            case SystemLanguage.Korean:       //朝鲜语
                type = LanguageType.Korean;
                break;
            case SystemLanguage.Latvian:      //拉脱维亚语
                type = LanguageType.Latvian;
                break;
            case SystemLanguage.Lithuanian:        //立陶宛的语言
                type = LanguageType.Lithuanian;
                break;
            case SystemLanguage.Norwegian:        //挪威语（书面挪威语或新挪威语）
                type = LanguageType.Norwegian;
                break;
            case SystemLanguage.Polish:       //波兰语
                type = LanguageType.Polish;
                break;
            case SystemLanguage.Portuguese:       //葡萄牙语（葡萄牙或巴西）
                type = LanguageType.Portuguese;
                break;
            case SystemLanguage.Romanian:      //罗马尼亚语
                type = LanguageType.Romanian;
                break;
            case SystemLanguage.Russian:       //俄语
                type = LanguageType.Russian;
                break;
            case SystemLanguage.SerboCroatian:       //塞尔维亚-克罗地亚的发音语言
                type = LanguageType.SerboCroatian;
                break;
            case SystemLanguage.Slovak:       //斯洛伐克的语言
                type = LanguageType.Slovak;
                break;
            case SystemLanguage.Slovenian:       //斯洛文尼亚的语言
                type = LanguageType.Slovenian;
                break;
            case SystemLanguage.Spanish:       //西班牙的语言
                type = LanguageType.Spanish;
                break;
            case SystemLanguage.Swedish:       //瑞典的发音语言
                type = LanguageType.Swedish;
                break;
            case SystemLanguage.Thai:       //泰国
                type = LanguageType.Thai;
                break;
            case SystemLanguage.Turkish:       //土耳其
                type = LanguageType.Turkish;
                break;
            case SystemLanguage.Ukrainian:       //乌克兰
                type = LanguageType.Ukrainian;
                break;
            case SystemLanguage.Vietnamese:       //越南
                type = LanguageType.Vietnamese;
                break;
            case SystemLanguage.Unknown:       //未知语言
                type = LanguageType.English;
                break;
            // Generic Chinese is treated as Simplified.
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                type = LanguageType.ChineseSimplified;
                break;
            case SystemLanguage.ChineseTraditional:
                type = LanguageType.ChineseTraditional;
                break;
        }
        return type;
    }

    //单列使用
    public static LanguageMananger GetInstance()
    {
        if (m_Instance == null)
        {
            // GameObject.Find returns only active objects, so an inactive manager in the scene is
            // not picked up here.
            GameObject obj = GameObject.Find("LanguageMananger");
            if (obj != null)
            {
                m_Instance = obj.GetComponent<LanguageMananger>();
            }
        }
        if (m_Instance == null)
        {
            // When the prefab is active, the clone's Awake sets m_Instance to the clone during
            // Instantiate. That is why the name change and the return value apply to the clone
            // rather than the loaded asset.
            m_Instance = Resources.Load<LanguageMananger>("LanguageMananger");
            Instantiate(m_Instance);
            m_Instance.name = "LanguageMananger";
        }
        return m_Instance;
    }

    void Awake () {
        // The newest instance to wake always takes over m_Instance. DontDestroyOnLoad keeps it and
        // its dictionary across scene loads.
        m_Instance = this;
        DontDestroyOnLoad(this);
        // The language must be chosen before FixData and FixFont, because both read
        // m_LanguageType.
        m_LanguageType = CheckAndSetUserLanguage();
        Debug.Log("当前语言类型：" + m_LanguageType);
        m_Dictionary = m_Data.FixData(m_LanguageType);
        FixFont();
	}

    void FixFont() {
        for (int i = 0; i < m_Fonts.Length; i++)
        {
            if (m_Fonts[i].type == m_LanguageType) {
                m_Font = m_Fonts[i].font;
                break;
            }
        }
    }

    /// <summary>
    /// A missing id is returned as-is, so untranslated text still shows something. For example,
    /// Get("Play") with no entry returns "Play".
    /// </summary>
    string GetString(string desc) {
        if (!m_Dictionary.ContainsKey(desc))
            return desc;
        return m_Dictionary[desc];
    }

    public static void Get(Text label, string desc)
    {
        //将Text的字体换成相应语言的字体并显示字符
        label.text = m_Instance.GetString(desc);
        label.font = m_Instance.m_Font;
    }

    /// <summary>
    /// This does the same as Get(Text, string) and also returns the looked-up string, which it
    /// fetches a second time.
    /// </summary>
    public static string GetData(Text label, string desc)
    {
        //将Text的字体换成相应语言的字体并显示字符
        label.text = m_Instance.GetString(desc);
        label.font = m_Instance.m_Font;
        return m_Instance.GetString(desc);
    }

    public static void GetFont(Text label)
    {
        //将Text的字体换成相应语言的字体
        label.font = m_Instance.m_Font;
    }

    /// <summary>
    /// LevelInfo uses this to fetch format strings before filling them in.
    /// </summary>
    public static string Get(string desc)
    {
        return m_Instance.GetString(desc);
    }
}
