/*
 * Shows the final standings. It posts a win sound for the player in the first scoreboard entry and
 * fills one picture slot and one name slot for each entry from the player configs. The first item
 * of each entry serves as the player index into those configs.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility.Manager;
using TMPro;
using System;
using UnityEngine.UI;
using Utility.Scoring;

public class ShowFinalWinner : MonoBehaviour
{
    [SerializeField] List<Image> pictures;
    [SerializeField] List<TMP_Text> texts;
    private MetaGameManager _manager;

    void Start()
    {
        _manager = MetaGameManager.Instance;
        List<Tuple<int,float>> descendingScoreBoard = ScoreManager.Instance.MainScore.GetDescendingScoreBoard();

        // Indices 0 to 3 post that player's own win event, and any other index falls back to the
        // first player's event.
        switch(descendingScoreBoard[0].Item1)
        {
            case 0:
                AkSoundEngine.PostEvent("Win_p1", gameObject);
                break;
            case 1:
                AkSoundEngine.PostEvent("Win_p2", gameObject);
                break;
            case 2:
                AkSoundEngine.PostEvent("Win_p3", gameObject);
                break;
            case 3:
                AkSoundEngine.PostEvent("Win_p4", gameObject);
                break;
            default:
                AkSoundEngine.PostEvent("Win_p1", gameObject);
                break;
        }

        // The pictures and texts lists need at least as many slots as the scoreboard has entries.
        for (int i = 0; i < descendingScoreBoard.Count; i++)
        {
            // Only the first entry gets the happy face, and every other entry gets the sad one.
            if(i == 0)
            {
                pictures[i].sprite = _manager.GameSettings.playerConfigs[descendingScoreBoard[i].Item1].happyFace;
            }
            else
            {
                pictures[i].sprite = _manager.GameSettings.playerConfigs[descendingScoreBoard[i].Item1].sadFace;
            }
            texts[i].text = _manager.GameSettings.playerConfigs[descendingScoreBoard[i].Item1].playerName;
        }
    }   
}
