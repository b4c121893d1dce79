// 재료상자에서 나오는 보상 종류
public enum MaterialGiftType
{
	eMaterial,
	eNyanco,
	eCrystal,
	eGold,
	eProfileImage,
}
