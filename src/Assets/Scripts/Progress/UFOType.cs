// 황금 UFO(보물 고블린) 종류
public enum UFOType
{
	Gold
}
