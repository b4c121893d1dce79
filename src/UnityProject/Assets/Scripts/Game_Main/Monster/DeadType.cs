// 몬스터 사망 연출: Normal 은 Dead_1 애니메이션, VoxelBomb 은 모델을 숨기고 prefabName_Dead 이펙트를 터뜨린다
public enum DeadType
{
	Normal,
	VoxelBomb
}
