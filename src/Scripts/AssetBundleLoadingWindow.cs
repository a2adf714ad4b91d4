/*
 * Loading window with two progress fills and an error mode: showError swaps the description for
 * localized failure texts and dims the wifi sprite to half alpha, hideError reverts both, and the
 * OK button asks AssetBundleLoadingState to reload.
 */
using UnityEngine;

public class AssetBundleLoadingWindow : MonoBehaviour 
{
	public UISprite progressBar;
	public UISprite discProgressBar;
	public UILabel errorLabel;
	public GameObject errorObject;

	public UISprite wifiSprite;
	public UILabel descriptionLabel;
	public UILabel repeatLabel;

	void Awake()
	{
		errorObject.gameObject.SetActive(false);
		errorLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Both bars share one value, a fraction from 0 to 1 as fillAmount expects, so 0.5 fills each
	/// bar halfway.
	/// </summary>
	public void setProgress(float percent)
	{
		progressBar.fillAmount = percent;
		discProgressBar.fillAmount = percent;
	}

	public void setDescription(string str)
	{
		descriptionLabel.text = str;
	}

	public void showError(string error)
	{
		descriptionLabel.gameObject.SetActive(false);
		errorLabel.text = LocDB.Get("#download_failed_desc");
		errorObject.gameObject.SetActive(true);
		errorLabel.gameObject.SetActive(true);
		wifiSprite.alpha = 0.5f;
		repeatLabel.text = LocDB.Get("#repeat");
	}

	public void hideError()
	{
		descriptionLabel.gameObject.SetActive(true);
		errorObject.gameObject.SetActive(false);
		errorLabel.gameObject.SetActive(false);
		wifiSprite.alpha = 1;
	}

	public void onOkClick()
	{
		States.State<AssetBundleLoadingState>().onReloadClick();
	}
}
