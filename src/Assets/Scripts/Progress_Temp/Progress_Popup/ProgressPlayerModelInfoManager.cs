using UnityEngine;

/// <summary>
/// 영웅 정보 팝업과 던전 결과 팝업에 보여 주는 영웅 3D 모델. 전투 중인 영웅을 복제해 UI 모델 모드(레이어 30)로 바꾼다.
/// 모델은 이 오브젝트 아래에 놓인다 (씬에서 UI 모델 카메라 앞에 둔다).
/// </summary>
public class ProgressPlayerModelInfoManager : MonoBehaviour
{
    static ProgressPlayerModelInfoManager mInstance;
    public static ProgressPlayerModelInfoManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ProgressPlayerModelInfoManager>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject("ProgressPlayerModelInfoManager");
                    mInstance = go.AddComponent<ProgressPlayerModelInfoManager>();
                }
            }
            return mInstance;
        }
    }

    // 네 영웅을 함께 보여 줄 때의 간격
    public float spacing = 2.0f;

    /// <summary>
    /// One per hero, indexed by hero number 0 to 3.
    /// </summary>
    GameObject[] models = new GameObject[4];

    // slot: 한 명을 보여 줄 때의 자리 (0 = 가운데)
    public void OpenPlayerCharacter(int hero, int slot)
    {
        ClosePlayerCharacter();
        // Stored at models[hero], whatever the slot, so one hero at a time.
        MakeModel(hero, new Vector3(slot * spacing, 0f, 0f));
    }

    // 네 영웅 모두 (던전 클리어 등), 같은 애니메이션으로
    public void OpenAllPlayer(string animName)
    {
        ClosePlayerCharacter();
        for (int i = 0; i < models.Length; i++)
        {
            // With spacing 2 the four stand at -3, -1, 1, 3, centred on this object.
            MakeModel(i, new Vector3((i - 1.5f) * spacing, 0f, 0f)).anim.Play(animName);
        }
    }

    public GameObject GetModelObject(int hero)
    {
        return models[hero];
    }

    /// <summary>
    /// Empty slots are skipped.
    /// </summary>
    public void RefreshPlayerHelmet(bool show)
    {
        for (int i = 0; i < models.Length; i++)
        {
            if (models[i] != null)
            {
                models[i].GetComponent<ProgressPlayerController>().ToggleHelmet(show);
            }
        }
    }

    public void ClosePlayerCharacter()
    {
        for (int i = 0; i < models.Length; i++)
        {
            if (models[i] != null)
            {
                Destroy(models[i]);
            }
            models[i] = null;
        }
    }

    ProgressPlayerController MakeModel(int hero, Vector3 localPosition)
    {
        // Copies the battle hero as it is now.
        GameObject model = Instantiate(ProgressManager.instance.playerCharacters[hero].gameObject);
        model.transform.parent = transform;
        model.transform.localPosition = localPosition;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;

        ProgressPlayerController player = model.GetComponent<ProgressPlayerController>();
        // Portrait mode is set before InitPortraitMode.
        player.bUIPortraitMode = true;

        ProgressHeroPacket info = ProgressGlobalData.instance.GetHeroInfo(hero);
        // -1 means no costume.
        int costume = -1;
        if (info.equipedCostumeID > 0)
        {
            costume = ProgressGlobalData.instance.FindCostume(info.equipedCostumeID).prefab_index;
        }
        player.InitPortraitMode(info.newEquipArmor, 0, info.equipHelmet, info.newEquipWeapon, costume);

        models[hero] = model;
        return player;
    }
}
