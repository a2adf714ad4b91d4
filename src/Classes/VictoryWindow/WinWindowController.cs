/*
 * Victory window. show stores the gold reward and activates the panel matching the crystal count
 * on difficulty 0, or the hard panel otherwise; hide turns every panel off. spawnButtons starts
 * the buttons animator. animateRewardLable counts the label up from 0 to the reward over half a
 * second, ignoring time scale.
 */
using UnityEngine;
using System.Collections;

public class WinWindowController : MonoBehaviour {
	
	public GameObject window1;
	public GameObject window2;
	public GameObject window3;
	public GameObject windowHard;
	public Animator bttnsAnimator;
	public UILabel rewardCount;

	int _rewardGold;

	public void show(int crystals, int difficulty, int rewardGold_)
	{
		_rewardGold = rewardGold_;
		gameObject.SetActive (true);
		if (difficulty == 0) 
		{
			switch (crystals)
			{
			// On difficulty 0, a crystal count outside 1 to 3 shows no panel.
			case 1: window1.SetActive(true); break;
			case 2: window2.SetActive(true); break;
			case 3: window3.SetActive(true); break;
			}
		}
		else
		{
			windowHard.SetActive(true);
		}
	}
	public void hide()
	{
		window1.SetActive(false);
		window2.SetActive(false);
		window3.SetActive(false);
		windowHard.SetActive(false);
	}
	public void onRestartClick()
	{
		States.State <PBattleWinState>().restart();
	}
	public void onExitClick()
	{
		States.State <PBattleWinState>().exit();
	}
	public void spawnButtons()
	{
		bttnsAnimator.enabled = true;
		bttnsAnimator.SetTrigger("Start");
	}
	public void animateRewardLable()
	{
		Hashtable options = new Hashtable();
		options.Add("from", 0);
		options.Add("to", _rewardGold);
		options.Add("time", 0.5f);
		// iTween calls this method by name each frame, so renaming apdateRewardLable stops the
		// counter.
		options.Add("onupdate", "apdateRewardLable");
		options.Add("ignoretimescale", true);
		iTween.ValueTo(gameObject, options);
	}
	public void apdateRewardLable(int val)
	{
		rewardCount.text = val.ToString(); 
	}
	
}
