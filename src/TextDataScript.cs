/*
 * Holds localized text as four serialized tables of ids, each id with per-language entries, and
 * flattens them into one id-to-text dictionary for a single language. FixData walks the Shop,
 * Score, Challenge and Other tables in that order. Ids with no entry for the language are left
 * out, so LanguageMananger shows the id itself for them.
 */
using UnityEngine;
using System.Collections.Generic;

//表格1的数据对象 ---> objts(2)
[System.Serializable]
public class TextAttribute {  //表格1
    
    public TextContent[] textContent;   //表格1的objts集合
}


//表格2的数据对象   ：key ---> info(2)
[System.Serializable]
public class TextContent {

    public string id;   //表格2的key数组集合
    public LanguageDetail[] details;    //表格2的info数组集合
}

//信息对象 ---> type(系统)  content(内容)
[System.Serializable]
public class LanguageDetail {
    //语言类型
    public LanguageType languageType;
    //内容
    public string content;
}

[System.Serializable]
public class TextDataScript : ScriptableObject {

    public TextAttribute Shop_Text;     //表格1的文本内容    ---> Shop_Text
    public TextAttribute Score_Text;    //表格1的文本内容    ---> Score_Text
    public TextAttribute Challenge_Text; //表格1的文本内容    ---> Challenge_Text
    public TextAttribute Other_Text; //表格1的文本内容    ---> Other_Text

    //处理表格转字典
    public Dictionary<string, string> FixData(LanguageType type)
    {
        // Dictionary.Add throws ArgumentException on a repeated key, so ids must be unique across
        // all four tables.
        Dictionary<string, string> DataDictionary = new Dictionary<string, string>();

        //遍历文件
        Traversal(DataDictionary, type, Shop_Text);
        Traversal(DataDictionary, type, Score_Text);
        Traversal(DataDictionary, type, Challenge_Text);
        Traversal(DataDictionary, type, Other_Text);

        return DataDictionary;
    }

    void Traversal(Dictionary<string, string> dictionary, LanguageType type, TextAttribute texts)
    {
        // A table with a null or empty textContent array adds nothing.
        if (texts.textContent == null || texts.textContent.Length <= 0)   //如果表格1objts为null
            return;
        string key;
        string content;
        for (int i = 0; i < texts.textContent.Length; i++)     //遍历查找当前数据，录入
        {
            bool isFind = false;
            key = texts.textContent[i].id;  //取出当前key
            content = string.Empty;
            LanguageDetail[] infos = texts.textContent[i].details;  //取出当前数据对象数组
            // The first entry matching the language wins; later entries for the same language are
            // ignored.
            for (int j = 0; j < infos.Length; j++)      //遍历语言对象(简体...)
            {
                if (infos[j].languageType == type)  //如果当前语言类型与目标一致
                {
                    content = infos[j].content;
                    isFind = true;
                    break;
                }
            }
            // isFind separates a missing language entry from one with empty content, so empty
            // content is still stored.
            if (isFind)
            {
                dictionary.Add(key, content);   //缓存当前数据
            }
        }
    }
}
