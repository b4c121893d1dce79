// 대열: 앞줄 / 뒷줄
public enum ProgressFomationLine
{
	fomationNear,
	fomationFar
}
