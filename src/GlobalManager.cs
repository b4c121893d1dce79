/*
 * Serves font data by key and by name: the progressFont table is read on the first GetFontXml call
 * and each loaded Font is kept per name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MLabel 이 쓰는 폰트 설정. 키별 폰트는 progressFont 테이블, 폰트는 Resources/Fonts/ 에서 읽는다.
/// </summary>
public class GlobalManager
{
    static GlobalManager mInstance;
    public static GlobalManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GlobalManager();
            }
            return mInstance;
        }
    }

    List<xmlFont> dbFonts;
    Dictionary<string, Font> fonts = new Dictionary<string, Font>();

    public xmlFont GetFontXml(string key)
    {
        if (dbFonts == null)
        {
            dbFonts = MonoXmlParser.Read<xmlFont>("progressFont");
        }
        // Returns the first row whose key matches, or null when no row does.
        return dbFonts.Find((xmlFont db) => db.key == key);
    }

    public Font GetFontByName(string fontName)
    {
        Font font;
        if (!fonts.TryGetValue(fontName, out font))
        {
            font = Resources.Load<Font>("Fonts/" + fontName);
            // A null result is stored too, so later calls skip the load.
            fonts[fontName] = font;
        }
        return font;
    }
}
