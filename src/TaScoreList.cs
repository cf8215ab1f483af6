/*
 * Drives the in-match score bars for the three-team mode. In TA mode, Start assigns the local team
 * to team1Id and the other two ids, in ascending order, to team2Id and team3Id. UpdateTaScore then
 * sums the hp of live worms per team, updates each team's bar through ChooseColorTeam and shows
 * the leader marker. It clears the sums at the end, so each call starts from zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaScoreList : MonoBehaviour {
    Player character;
    private bool isDead;
    public GameObject scoreList;


	int team1Score,team2Score,team3Score;
	int team1Id, team2Id, team3Id;
	float winScore;
	// Use this for initialization
	void Start () {
		if(ConfigManager.gameMode == GameMode.TA){
			team1Id = ConfigManager.gameTeamId;
			if(ConfigManager.gameTeamId == 1){
				team2Id = 2;
				team3Id = 3;
			}else if(ConfigManager.gameTeamId == 2){
				team2Id = 1;
				team3Id = 3;
			}else{
				team2Id = 1;
				team3Id = 2;
			}
		}
    }

    public void SetCharacterMessage(Player Character)
    {
        // A player with no worm also zeroes the running team sums.
        if (Character.worm == null)
        {
            isDead = true;
			team1Score = 0;
			team2Score = 0;
			team3Score = 0;
        }
        else
        {
            isDead = false;
        }
        character = Character;
    }
	List<int> teamList = new List<int>();

	//算出三只队伍的手上的总吃糖数，然后进度条设置吃糖数/获胜所需吃糖数
	public void UpdateTaScore(Player[] players,long taWinScore){
		winScore = taWinScore;
		for(int i = 0; i < players.Length; i++){
			Player tempPlayer = players[i];
			// Players without a worm add nothing, and a teamId matching none of the three ids is
			// skipped.
			if(ConfigManager.gameTeamId == tempPlayer.teamId && tempPlayer.worm != null){
				team1Score += (int) tempPlayer.worm.Value.hp;
					continue;
			}if(team2Id == tempPlayer.teamId && tempPlayer.worm != null){
				team2Score += (int) tempPlayer.worm.Value.hp;
					continue;
			}if(team3Id == tempPlayer.teamId && tempPlayer.worm != null){
				team3Score += (int) tempPlayer.worm.Value.hp;
				continue;
			}
		}

		GameObject a = ChooseColorTeam(ConfigManager.gameTeamId,team1Score);
		GameObject b = ChooseColorTeam(team2Id,team2Score);
		GameObject c = ChooseColorTeam(team3Id,team3Score);
		// The marker moves only when one team is strictly ahead; on a tie every marker keeps its
		// previous state.
		if(team1Score > team2Score && team1Score > team3Score){
			a.transform.Find("Image").gameObject.SetActive(true);
			b.transform.Find("Image").gameObject.SetActive(false);
			c.transform.Find("Image").gameObject.SetActive(false);
		}else if(team2Score > team1Score && team2Score > team3Score){
			b.transform.Find("Image").gameObject.SetActive(true);
			a.transform.Find("Image").gameObject.SetActive(false);
			c.transform.Find("Image").gameObject.SetActive(false);
		}else if(team3Score > team2Score && team3Score > team1Score){
			c.transform.Find("Image").gameObject.SetActive(true);
			b.transform.Find("Image").gameObject.SetActive(false);
			a.transform.Find("Image").gameObject.SetActive(false);
		}
		team1Score = 0;
		team2Score = 0;
		team3Score = 0;
	}

	/// <summary>
	/// The child object is fixed by team id, not rank: team 1 uses "three", team 2 uses "two" and
	/// team 3 uses "one". The bar shows score over winScore capped at 1, so 150 of 200 gives 0.75,
	/// while the text shows the raw score.
	/// </summary>
	GameObject ChooseColorTeam(int teamId,int score){
		GameObject go = null;
		if(teamId == 1){
			go = scoreList.transform.Find("three").gameObject;
		}else if(teamId == 2){
			go = scoreList.transform.Find("two").gameObject;
		}else if(teamId == 3){
			go = scoreList.transform.Find("one").gameObject;
		}
		float value = score / winScore;
		if(value >= 1){
			value = 1;
		}
		go.transform.FindChild("LoadProgress").GetComponent<LoadProgress>().ProgressValue = value;
		go.transform.FindChild("Text").GetComponent<Text>().text = score + "";
		return go;
	}
}
