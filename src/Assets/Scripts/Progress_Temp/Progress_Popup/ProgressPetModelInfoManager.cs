/*
 * Builds one still copy of a battle pet prefab under this object for the pet info popup. OpenPet
 * first clears the previous copy through ClosePet, so at most one copy is held in petModel, and
 * GetPetModel hands it to callers until the next ClosePet.
 */
using UnityEngine;

/// <summary>
/// 펫 정보 팝업에 보여 주는 펫 3D 모델. 전투용 펫 프리팹(ProgressManager.prefabPets)을 복제해 움직이지 않게 둔다.
/// </summary>
public class ProgressPetModelInfoManager : MonoBehaviour
{
    static ProgressPetModelInfoManager mInstance;
    public static ProgressPetModelInfoManager instance
    {
        get
        {
            if (mInstance == null)
            {
                // Lazily resolves the singleton: an existing scene component first, otherwise a
                // new empty object carrying one.
                mInstance = FindObjectOfType<ProgressPetModelInfoManager>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject("ProgressPetModelInfoManager");
                    mInstance = go.AddComponent<ProgressPetModelInfoManager>();
                }
            }
            return mInstance;
        }
    }

    GameObject petModel;

    // petIndex: 펫 번호 (1~6)
    public void OpenPet(int petIndex, float scale, float yOffset)
    {
        ClosePet();
        petModel = Instantiate(ProgressManager.instance.prefabPets[petIndex - 1]);
        foreach (MonoBehaviour behaviour in petModel.GetComponentsInChildren<MonoBehaviour>())
        {
            // Switching off every script on the copy, including ProgressPetController, keeps its
            // FixedUpdate from walking the model away.
            behaviour.enabled = false;
        }
        petModel.transform.parent = transform;
        petModel.transform.localPosition = new Vector3(0f, yOffset, 0f);
        petModel.transform.localRotation = Quaternion.identity;
        petModel.transform.localScale = Vector3.one * scale;
        ProgressPlayerController.ChangeLayers(petModel, 30);
    }

    public GameObject GetPetModel()
    {
        return petModel;
    }

    public void ClosePet()
    {
        if (petModel != null)
        {
            Destroy(petModel);
        }
        petModel = null;
    }
}
