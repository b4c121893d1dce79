// 스테이지 날씨 (ProgressMainCamera.SetWeather 의 int 값)
public enum progressWeatherType
{
	Sunny = 0,
	Snow = 1,
	Rainy = 2
}
