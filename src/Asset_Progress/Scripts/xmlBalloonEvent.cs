// 대화 풍선 테이블 (progress_drip_*) 의 한 줄.
// character: 말하는 영웅 "swordman", "lancer", "archer", "magician" (= 풍선 0~3), desc_kr/jp/en: 대사.
public class xmlBalloonEvent
{
    public int group;
    public float start_time;
    public float show_time;
    public string character;
    public string desc_kr;
    public string desc_jp;
    public string desc_en;

    public int converted_Character;
    public string desc;

    static readonly string[] characterNames = { "swordman", "lancer", "archer", "magician" };

    public void Init()
    {
        converted_Character = System.Array.IndexOf(characterNames, character);

        if (ProgressGlobalData.instance.lang == GameLanguege.jp)
            desc = desc_jp;
        else if (ProgressGlobalData.instance.lang == GameLanguege.kr)
            desc = desc_kr;
        else
            desc = desc_en;
        if (string.IsNullOrEmpty(desc))
            desc = desc_en;     // kr/jp 가 비어 있으면 영어 (문자열 테이블처럼)
    }
}
