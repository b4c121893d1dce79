/*
 * Loads the progress quest scene asynchronously at startup and shows its load progress on the
 * slider each frame until it is done.
 */
using UnityEngine;
using System.Collections;

public class ProgressLoadingManager : MonoBehaviour {


    public UILabel loadingLabel;
    public UISlider silder;

    void Start() {
        StartCoroutine("Loading");
    }

    void Update() {

    }
    
    IEnumerator Loading()
    {
        AsyncOperation async = Application.LoadLevelAsync("Scene_ProgressQuest");

        while (!async.isDone)
        {
            silder.value = async.progress;
            yield return true;
        }
    }
}
