/*
 * Holds the save-slot values and converts them to and from XML. GameSlotXMLString writes the
 * version and maxScore elements that LoadFromXMLString reads, and errorId is never written.
 */
using UnityEngine;
using System;
using System.Xml;

public class SlotData
{
    public int currentSlotVersion = 1;
    //以下都存储到XML存档文件中

    public int maxScore = 30;

    //存档校验
    public int errorId = 0;//0为正常，1为XML校验错误

    public SlotData()
    {
    }

    public void LoadFromXMLString(string xmlstr)
    {//由一段XMLstring（一般是从文件里面得到的）里的节点来给各个status量赋值
        XmlDocument xmlDoc = new XmlDocument();
        // Stops the parser from resolving external resources.
        xmlDoc.XmlResolver = null;
        try
        {
            xmlDoc.LoadXml(xmlstr);
            currentSlotVersion = Int32.Parse(xmlDoc.GetElementsByTagName("version")[0].InnerText);

            maxScore = Int32.Parse(xmlDoc.GetElementsByTagName("maxScore")[0].InnerText);
        }
        catch
        {
            // Parsing stops at the first failure, so values already read stay changed. With a
            // version element but no maxScore, the version updates while maxScore keeps its old
            // value.
            errorId = 1;
        }
    }

    public string GameSlotXMLString
    {//反过来，以XML形式给出游戏中所有需要保存在存档里的量，先初始化一变量为XML首节node，然后逐一添加每个量对应的item
        get
        {
            string s = "<slotData>";
            s = s + "<version>" + currentSlotVersion + "</version>";//版本表明这个存档是从哪个版本的程序存档而来的
            s = s + "<maxScore>" + maxScore + "</maxScore>";
            s = s + "</slotData>";
            return s;
        }
    }
}
