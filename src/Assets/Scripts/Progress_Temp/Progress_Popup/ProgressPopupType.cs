// 팝업 종류 (ProgressNonButtonPopup 이 보관한다)
public enum ProgressPopupType
{
    NonButton,
    OneButton,
    TwoButton
}
