// ProgressManager.GetAtlas 의 아틀라스 종류
public enum AtlasType
{
    ui_atlas,
    item_atlas,
    ui_atlas24,
    portrait,
    skill_atlas
}
