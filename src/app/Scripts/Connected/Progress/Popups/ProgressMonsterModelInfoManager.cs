/*
 * Shows one still copy of a Resources prefab under this object. OpenMonster first destroys any
 * model it opened before, then clones the prefab and disables its MonoBehaviours, so their Update
 * and other messages stop. It then sets the model's local position to (x, y, 0), its rotation to
 * none, a uniform scale and layer 30. The instance getter reuses a manager found in the scene or
 * creates one, and after CloseMonster, GetMonsterModel gives null.
 */
using UnityEngine;

/// <summary>
/// 몬스터 도감과 던전 정보 팝업에 보여 주는 몬스터 3D 모델. 몬스터 프리팹(prefab_name, 전투와 같은 Resources 경로)을 불러와 움직이지 않게 둔다.
/// </summary>
public class ProgressMonsterModelInfoManager : MonoBehaviour
{
    static ProgressMonsterModelInfoManager mInstance;
    public static ProgressMonsterModelInfoManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ProgressMonsterModelInfoManager>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject("ProgressMonsterModelInfoManager");
                    mInstance = go.AddComponent<ProgressMonsterModelInfoManager>();
                }
            }
            return mInstance;
        }
    }

    GameObject monsterModel;

    public void OpenMonster(string prefabName, float scale, float x, float y)
    {
        CloseMonster();
        monsterModel = Instantiate(Resources.Load(prefabName)) as GameObject;
        // includeInactive is false by default, so scripts on inactive children are not found and
        // stay enabled.
        foreach (MonoBehaviour behaviour in monsterModel.GetComponentsInChildren<MonoBehaviour>())
        {
            behaviour.enabled = false;
        }
        monsterModel.transform.parent = transform;
        monsterModel.transform.localPosition = new Vector3(x, y, 0f);
        monsterModel.transform.localRotation = Quaternion.identity;
        monsterModel.transform.localScale = Vector3.one * scale;
        ProgressPlayerController.ChangeLayers(monsterModel, 30);
    }

    public GameObject GetMonsterModel()
    {
        return monsterModel;
    }

    public void CloseMonster()
    {
        if (monsterModel != null)
        {
            Destroy(monsterModel);
        }
        monsterModel = null;
    }
}
