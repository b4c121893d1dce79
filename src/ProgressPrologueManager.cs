using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 타이틀의 프롤로그. 타이틀 오브젝트에 붙는다. Step2 그룹의 자식(프롤로그 장면)을 차례로 보여 준 뒤 로딩 씬으로 간다.
/// </summary>
public class ProgressPrologueManager : MonoBehaviour
{
    public const string loadingSceneName = "Scene_ProgressLoading";

    public bool bActivePrologue = false;
    public float pageTime = 2.0f;

    /// <summary>
    /// bActivePrologue must be set true first, or no page is shown and the loading scene is not
    /// opened.
    /// </summary>
    public void StartAction()
    {
        StartCoroutine(PlayPrologue());
    }

    IEnumerator PlayPrologue()
    {
        List<GameObject> pages = new List<GameObject>();
        // Needs a ProgressTitleManager on the same object. Every page is hidden before the first
        // is shown.
        foreach (Transform child in GetComponent<ProgressTitleManager>().gameobjectGroup_Step2.transform)
        {
            pages.Add(child.gameObject);
            child.gameObject.SetActive(false);
        }

        // With no pages, it still waits one page time before loading.
        if (pages.Count == 0)
        {
            yield return new WaitForSeconds(pageTime);
        }

        // Clearing bActivePrologue mid-play stops the paging and skips the load below.
        for (int i = 0; i < pages.Count && bActivePrologue; i++)
        {
            if (i > 0)
            {
                pages[i - 1].SetActive(false);
            }
            pages[i].SetActive(true);
            yield return new WaitForSeconds(pageTime);
        }

        if (bActivePrologue)
        {
            GoLodingScene();
        }
    }

    // 프롤로그를 본 뒤(또는 이어하기): 다음부터 타이틀에 "이어하기"가 나오도록 표시하고 로딩 씬을 연다.
    public void GoLodingScene()
    {
        // Cleared first so a still running PlayPrologue does not load the scene a second time.
        bActivePrologue = false;
        ProgressGlobalData.instance.showPrologue = true;
        SceneManager.LoadScene(loadingSceneName);
    }
}
