/*
 * Shows one first-clear reward line for the stage set in the inspector. Start fills the two
 * captions, positions the table, then looks up the stage in the first-reward list. A matching
 * entry shows its stage and cube count: highlighted when the stage is reached and the reward not
 * yet taken, otherwise grayed with the line sprite shown. With no matching stage, the labels keep
 * their prefab text.
 */
using UnityEngine;

public class ProgressRebirthStageInfo : MonoBehaviour {

    public int stage;
    public UISprite lineSprite;
    public UILabel stageLabel;
    public UILabel cubeLabel;
    public UILabel textLabel1;
    public UILabel textLabel2;

    public ProgressTable table;

	void Start () {        
        textLabel1.text = ProgressStringSet.instance.GetString(91);
        textLabel2.text = ProgressStringSet.instance.GetString(92);
	    table.SetPosition();
        SetStage();
    }
	
	void Update () {
	
	}

    void SetStage()
    {
        for (int i = 0; i < ProgressGlobalData.instance.oopartsManager.dbFirstRewardInfo.Count; ++i)
        {
            if (stage == ProgressGlobalData.instance.oopartsManager.dbFirstRewardInfo[i].stage)
            {
                stageLabel.text = ProgressGlobalData.instance.oopartsManager.dbFirstRewardInfo[i].stage.ToString();
                cubeLabel.text = string.Format("+{0}", ProgressGlobalData.instance.oopartsManager.dbFirstRewardInfo[i].cube_count);

                // A stage counts as reached when it is at or below curMainStage; stage 10 with
                // curMainStage 12 and the reward not taken is highlighted. Only the gray branch
                // recolors the two caption labels.
                if (ProgressGlobalData.instance.oopartsManager.dbFirstRewardInfo[i].stage <= ProgressGlobalData.instance.playInfo_CoreDungeon.curMainStage && !ProgressGlobalData.instance.oopartsManager.dbFirstRewardInfo[i].isTaken)
                {
                    stageLabel.color = UIController.instance.MakeColor(255, 173, 35, 255);
                    cubeLabel.color = UIController.instance.MakeColor(36, 255, 28, 255);
                    lineSprite.enabled = false;
                }
                else
                {
                    stageLabel.color = UIController.instance.MakeColor(68, 68, 68, 255);
                    cubeLabel.color = UIController.instance.MakeColor(68, 68, 68, 255);
                    textLabel1.color = UIController.instance.MakeColor(68, 68, 68, 255);
                    textLabel2.color = UIController.instance.MakeColor(68, 68, 68, 255);
                    lineSprite.enabled = true;
                }
                // Only the first entry for this stage is used.
                break;
            }
        }
    }
}
