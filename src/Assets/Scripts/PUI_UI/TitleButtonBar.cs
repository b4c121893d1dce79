/*
 * Fills an NGUI grid with title-menu buttons chosen by a mode value. Each button is a new instance
 * of the prefab, and its click is bound to a named method on the title manager.
 */
using UnityEngine;

public class TitleButtonBar : MonoBehaviour {

	public enum Mode
	{
		NewGame = 0,
		LoadGame = 1,
		ContinuGame = 2,
	}

	public ProgressTitleManager titleMgr;
	public UIGrid grid;
	public GameObject prefab;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// NewGame mode adds no buttons here. LoadGame adds only a new-game button, and ContinuGame
	/// adds Continue and Prologue. The grid is repositioned in every case.
	/// </summary>
	public void Set(int mode)
	{
		if(mode == (int)Mode.LoadGame)
		{
            AddButton((int)TitleMenuButton.Type.NewGame);
		}
		else if(mode == (int)Mode.ContinuGame)
		{
			AddButton((int)TitleMenuButton.Type.Continue);
            AddButton((int)TitleMenuButton.Type.Prologue);
		}
		grid.Reposition();
	}

	void AddButton(int type)
	{
		// Maps the button type to the name of the title-manager method that a click invokes. A
		// type with no match leaves the name empty.
		string methodName = string.Empty;
		if(type == (int)TitleMenuButton.Type.NewGame)
		{
			methodName = "StartNewGame";
		}	
		else if(type == (int)TitleMenuButton.Type.LoadGame)
		{
			methodName = "LoadGame";
		}
		else if(type == (int)TitleMenuButton.Type.Continue)
		{
			methodName = "Continue";
		}
        else if (type == (int)TitleMenuButton.Type.Prologue)
        {
            methodName = "ShowPrologue";
        }

		TitleMenuButton button =NGUITools.AddChild(grid.gameObject, prefab).GetComponent<TitleMenuButton>();
		button.Set(type, titleMgr, methodName);
	}

}
