// 토스트 메시지 종류. ShowToastMessage(string, int) 에 int 로 넘긴다 (0: 아래, 그 외: 위).
public class ProgressToast
{
    public static class ToastType
    {
        public const int ToastType_2sec = 1;
    }
}
