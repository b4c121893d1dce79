/*
 * Fills one ranking row. Init clamps the icon id, sets the portrait, and highlights the player's
 * own row with a yellow frame and white grid line. It shows a top-ranker tag with a medal sprite
 * for ranks 1 to 3 and colours the rank label. Nickname and game id are stored alongside the
 * labels.
 */
using UnityEngine;

/// <summary>
/// 순위표 UI Prefab
/// </summary>
public class rank_box_controller : MonoBehaviour
{
    public UISprite objectPortrait;
    public UISprite spriteTagTopRanker;

    public UISprite spriteFrame;
    public UISprite spriteGridLine;

    public UILabel labelRank;
    public UILabel labelScore;
    public UILabel labelNickname;

    string gameID;
    string nickName;
    public bool isMyRank;

	void Start ()
    {
        
	}
	
	void Update ()
    {
	    
	}

    public void Init(int _rank,int _score,int _iconID,string _nickname,string _gameID,bool _isMyScore)
    {
        // An icon id below 1 or above profileManager.maxIndex falls back to 1, so both 0 and
        // maxIndex + 1 show icon 1.
        if (_iconID < 1)
        {
            _iconID = 1;
        }
        else if (_iconID > ProgressGlobalData.instance.profileManager.maxIndex)
        {
            _iconID = 1;
        }

        objectPortrait.spriteName = ProgressGlobalData.instance.profileManager.GetIconName(_iconID);

        if(_isMyScore == true)
        {
            spriteFrame.spriteName = "Img_UI_WindowFrame02";
            spriteFrame.color = new Color(1f, 0.95f, 0);

            spriteGridLine.color = Color.white;
        }
        else
        {
            spriteFrame.spriteName = "Img_UI_WindowFrame02";
        }

        if(_rank > 3)
        {
            spriteTagTopRanker.gameObject.SetActive(false);
        }
        else
        {
            spriteTagTopRanker.gameObject.SetActive(true);
        }

        // Green is the default for ranks 1 to 3, and the switch resets other ranks to white. The
        // own-row check comes last, so the player's rank 2 shows yellow.
        labelRank.color = new Color(0.5f, 1f, 0);
        labelRank.text = _rank.ToString();

        switch(_rank)
        {
            case 1:
                spriteTagTopRanker.spriteName = "Img_UI_Rank_1st";
                break;
            case 2:
                spriteTagTopRanker.spriteName = "Img_UI_Rank_2nd";
                break;
            case 3:
                spriteTagTopRanker.spriteName = "Img_UI_Rank_3rd";
                break;
            default:
                labelRank.color = Color.white;
                break;
        }

        if(_isMyScore)
        {
            labelRank.color = Color.yellow;
        }

        nickName = _nickname;
        gameID = _gameID;

        labelNickname.text = _nickname;
        labelScore.text = _score.ToString();
    }
}
