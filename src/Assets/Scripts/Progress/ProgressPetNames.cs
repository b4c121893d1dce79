// 펫 번호 (progressPets 의 index). 펫 6마리 중 다른 코드가 번호로 쓰지 않는 4, 6 번.
public enum ProgressPetNames
{
    HARI = 4,
    CANDY = 6
}
