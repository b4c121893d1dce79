using System;
using System.Globalization;

// 큰 숫자 표기법: 1000 미만은 그대로(정수), 그 위는 1000 단위마다 단위 문자를 붙인다.
// 1,000 = 1.00A, 1,000,000 = 1.00B ... 1000^26 = 1.00Z, 그 다음은 AA, AB ... (유효숫자 3자리, 버림)
public static class NumberConverter
{
	public static string Convert(double value)
	{
		if (value < 1000 || double.IsInfinity(value))	// 무한대는 나눠도 줄지 않는다
		{
			return Math.Floor(value).ToString(CultureInfo.InvariantCulture);
		}

		int unit = 0;
		value *= 1 + 1e-12;		// 나눗셈 오차로 999.99Y 처럼 되지 않게
		while (value >= 1000)
		{
			value /= 1000;
			unit++;
		}

		string number;
		if (value < 10)
		{
			number = (Math.Floor(value * 100) / 100).ToString("0.00", CultureInfo.InvariantCulture);
		}
		else if (value < 100)
		{
			number = (Math.Floor(value * 10) / 10).ToString("0.0", CultureInfo.InvariantCulture);
		}
		else
		{
			number = Math.Floor(value).ToString("0", CultureInfo.InvariantCulture);
		}
		return number + UnitName(unit);
	}

	// 1 -> A, 26 -> Z, 27 -> AA, 28 -> AB ...
	private static string UnitName(int unit)
	{
		string name = string.Empty;
		while (unit > 0)
		{
			unit--;
			name = (char)('A' + unit % 26) + name;
			unit /= 26;
		}
		return name;
	}
}
