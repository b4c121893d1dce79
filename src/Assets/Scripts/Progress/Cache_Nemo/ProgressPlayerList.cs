// 영웅 순서 (= job 번호)
public enum ProgressPlayerList
{
    NEMO = 0,
    TUCKER = 1,
    NURI = 2,
    ADA = 3
}
