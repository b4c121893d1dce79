// 보상/가격 타입. XML의 price_type, reward_type, gift_type 값과 서버의 itemid 값이 이 숫자를 쓴다.
// 재료는 101~113 (재료 index + 100), 재료상자는 201.
public enum ProgressPrizeType
{
	Gold = 1,
	Cash = 2,
	Cube = 3,
	Nyanco = 4,
	Medal = 5,
	Pet = 6,
	Helmet = 7,
	Acce = 8,
	Costume = 9,
	Ooparts = 10,
	Consume = 11,
	CompanySkill = 12,
	PassiveSkill = 13,
	Ad = 14,
	MovieAd = 15,
	Badge = 16,
	Bill = 17,
	SmallCube = 18,
	MaterialBox = 201,

	// 같은 값의 다른 이름
	NyanCo = Nyanco,
	/// <summary>
	/// An alias equals its original, so a switch cannot list both and ToString may give either
	/// name.
	/// </summary>
	Moon = Cash,			// 달 = 크리스탈(캐시)로 사는 오파츠
	RedCube = Cube,			// 수정구 = 큐브
	PriceByGold = Gold,
	PriceByCube = Cube,
	PriceByNyanco = Nyanco,
}
