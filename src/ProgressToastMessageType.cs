// 토스트 메시지 색 종류. ShowToastMessage(string, int) 에 int 로 넘긴다 (0: 아래, 그 외: 위).
public static class ProgressToastMessageType
{
    /// <summary>
    /// The only named value. Being nonzero, it selects the upper placement described above.
    /// </summary>
    public const int Green = 1;
}
