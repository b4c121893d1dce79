// MTab 의 탭 이름 (이름이 주어지지 않을 때): 게임 문자열 테이블에서 읽는다.
public static class SystemStrings
{
    /// <summary>
    /// Thin pass-through to ProgressStringSet.instance; the index is a table row.
    /// </summary>
    public static string GetString(int index)
    {
        return ProgressStringSet.instance.GetString(index);
    }
}
