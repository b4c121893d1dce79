// The loading scene the prologue (or Continue) opens: ProgressLoadingManager loads Scene_ProgressQuest
// asynchronously and shows the progress on its slider.
using UnityEngine;

public static class LoadingScene
{
	public const string Name = ProgressPrologueManager.loadingSceneName;

	public static void Build()
	{
		new GameObject("UI Camera").AddComponent<Camera>();
		GameObject loading = new GameObject("Loading");
		loading.AddComponent<ProgressLoadingManager>();
		StandInHost.FillBlankReferences(loading);
	}
}
