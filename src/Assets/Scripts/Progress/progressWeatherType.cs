/// <summary>
/// Weather kinds with fixed numbers 0 to 2, Sunny being the default zero value.
/// </summary>
public enum progressWeatherType
{
	Sunny = 0,
	Snow = 1,
	Rainy = 2,
}
