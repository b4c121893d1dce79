// 폰트 테이블 (progressFont) 의 한 줄: 키("default", "big", "small" 또는 임의), 폰트 이름, 크기
public class xmlFont
{
    public string key;
    public string fontName;
    /// <summary>
    /// The size from the table row, used as given.
    /// </summary>
    public int fontSize;
}
