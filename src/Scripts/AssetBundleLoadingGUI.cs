/*
 * Toggles the background, loading window and mosquito effect together for asset bundle loading,
 * and forwards error display to the window; only show logs timing through gaHelper.
 */
using UnityEngine;

public class AssetBundleLoadingGUI : MonoBehaviour
{
	public GameObject background;
	public AssetBundleLoadingWindow window;
	public MosquitoCreator mosquitos;
	public GoogleAnalyticsHelper gaHelper;

	public void show()
	{
		background.SetActive(true);
		window.gameObject.SetActive(true);
		mosquitos.show();

		gaHelper.logTiming();
	}

	public void hide()
	{
		background.SetActive(false);
		window.gameObject.SetActive(false);
		mosquitos.hide();
	}

	public void showErrorMessage(string error)
	{
		window.showError(error);
	}

	public void hideErrorMessage()
	{
		window.hideError();
	}
}
