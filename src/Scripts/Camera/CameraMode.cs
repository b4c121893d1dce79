// 메인 카메라의 연출 모드
public enum CameraMode
{
	normal,
	characterShot,
	wining,
	boss,
	eDialog
}
