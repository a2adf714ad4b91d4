/*
 * Battle loading screen: init picks a random tip and one of three image sets by level, setProgress
 * forwards to the scroll animation, and the next button, revealed by showButton, reports to
 * BattleLoadingState.
 */
using UnityEngine;

public class BattleLoadingGUI : MonoBehaviour 
{
	public BattleLoadAnimation	anim;

	public UIButton		button;

	public UILabel		tipsLabel;

	public UI2DSprite	imageCenter;
	public UI2DSprite	imageLeft;
	public UI2DSprite	imageRight;

	public void init()
	{
		// Range with int arguments excludes the upper bound, so tip keys run from 1 to 14.
		int number = UnityEngine.Random.Range(1, 15);
		
		tipsLabel.text = LocDB.Get("#loading_tip_" + number);
		
		int level = States.State<BattleState>().levelToLoad;

		SpriteResizable resizable_cmp = imageCenter.GetComponent<SpriteResizable>();

		// Levels up to 10 use set 1, 11 to 20 use set 2, and higher levels use set 3; for example,
		// level 15 picks set 2.
		if (level <= 10)
		{
			imageCenter.sprite2D.name = "boi_load_img1";
			imageLeft.sprite2D.name = "boi_load_img1_l";
			imageRight.sprite2D.name = "boi_load_img1_r";
		}
		else if (level <= 20)
		{
			imageCenter.sprite2D.name = "boi_load_img2";
			imageLeft.sprite2D.name = "boi_load_img2_l";
			imageRight.sprite2D.name = "boi_load_img2_r";
		}
		else
		{
			imageCenter.sprite2D.name = "boi_load_img3";
			imageLeft.sprite2D.name = "boi_load_img3_l";
			imageRight.sprite2D.name = "boi_load_img3_r";
		}
		// Appends the chosen center sprite name as a folder to the resizable path before the atlas
		// update reads it; each init call appends again.
		resizable_cmp.spritesPath += imageCenter.sprite2D.name + "/";
			
		ResolutionHelper.updateNGUISpriteAtlas(resizable_cmp);
	}
	
	public void setProgress(float progress)
	{
		anim.setProgress(progress);
	}
	
	public void showButton()
	{
		button.gameObject.SetActive(true);
	}

	public void onNextClick()
	{
		States.State<BattleLoadingState>().onNextClick();
	}
}
