/*
 * Shows one dialog reply at a time in a left or right speaker panel, and types its localized text
 * into that panel's label one character at a time. showReply picks the panel and sets the speaker
 * name and portrait. It stores the text in currentText and the target label in currentLabel, then
 * starts an iTween value tween named "reply" whose updates call updateCurrentLabel. close stops
 * that tween and hides the window, and the click handlers forward to PDialogState.
 */
using UnityEngine;
using System.Collections;

public class DialogWindow : MonoBehaviour {
    public GameObject left;

    public UI2DSprite leftIcon;
    public UILabel leftChar;
    public UILabel leftLabel;

    public GameObject right;
    public UI2DSprite rightIcon;
    public UILabel rightChar;
    public UILabel rightLabel;
    public UI2DSprite comicsSprite;



    /// <summary>
    /// The label the typing tween writes into, set by showReply to either the left or the right
    /// label.
    /// </summary>
    private UILabel currentLabel;
    private string currentText = string.Empty;

    /// <summary>
    /// iTween calls this through "onupdate" with the tween's current value and shows the first
    /// value characters of currentText.
    /// </summary>
    void updateCurrentLabel(int value) {
        currentLabel.text = currentText.Substring(0, value);
    }

    public void showReply(DialogData dialogData, int replyId) {
        DialogReplyData replyData = dialogData.replies[replyId];

        gameObject.SetActive(true);

        currentText = LocDB.Get(replyData.text);
        if (replyData.side == DialogReplyData.ReplySide.Left) {
            left.SetActive(true);
            right.SetActive(false);

            leftChar.text = LocDB.Get(replyData.getCharacterKey());

            // The portrait is swapped by renaming the sprite and pointing the SpriteResizable path
            // at a folder of the same name, then ResolutionHelper refreshes it.
            leftIcon.sprite2D.name = replyData.texturePath;
            SpriteResizable resizable = leftIcon.GetComponent<SpriteResizable>();
            resizable.spritesPath = leftIcon.sprite2D.name + "/";
            ResolutionHelper.updateNGUISpriteAtlas(resizable);

            currentLabel = leftLabel;
        } else {
            left.SetActive(false);
            right.SetActive(true);

            rightChar.text = LocDB.Get(replyData.getCharacterKey());
            rightIcon.sprite2D.name = replyData.texturePath;
            SpriteResizable resizable = rightIcon.GetComponent<SpriteResizable>();
            resizable.spritesPath = rightIcon.sprite2D.name + "/";
            ResolutionHelper.updateNGUISpriteAtlas(resizable);
            currentLabel = rightLabel;
        }
        currentLabel.text = string.Empty;

        // Stops a typing tween left over from an earlier reply, so two tweens never write the same
        // label.
        iTween.StopByName(gameObject, "reply");

        Hashtable param = new Hashtable();
        param.Add("name", "reply");
        param.Add("from", 0);
        param.Add("to", currentText.Length);
        // This types 40 characters per second: an 80-character reply takes 0.025 * 80 = 2 seconds,
        // and empty text gives a zero-length tween.
        param.Add("time", 0.025f * currentText.Length);
        param.Add("onupdate", "updateCurrentLabel");
        // Typing keeps running even while Time.timeScale is zero.
        param.Add("ignoretimescale", true);
        iTween.ValueTo(gameObject, param);

        // Only the level 30 after-battle dialog uses the comic sprite. Reply 0 shows the first
        // image, reply 4 frees unused assets and then shows the second, other replies leave it as
        // it is, and every other dialog hides it.
        if (dialogData.level == 30 && dialogData.time == DialogData.DialogTime.AfterBattle) {
            if (replyId == 0) {
                comicsSprite.GetComponent<SpriteResizable>().spritesPath = "lvl_30_01/";
                comicsSprite.sprite2D.name = "lvl_30_01";
                comicsSprite.gameObject.SetActive(true);
            } else if (replyId == 4) {
                Resources.UnloadUnusedAssets();
                comicsSprite.GetComponent<SpriteResizable>().spritesPath = "lvl_30_02/";
                comicsSprite.sprite2D.name = "lvl_30_02";
                comicsSprite.gameObject.SetActive(true);
            }
        } else {
            comicsSprite.gameObject.SetActive(false);
        }
    }

    public void close() {
        iTween.StopByName(gameObject, "reply");
        gameObject.SetActive(false);
    }

    public void onSkipClick() {
        States.State<PDialogState>().onSkipClick();
    }

    public void onNextClick() {
        States.State<PDialogState>().onNextClick();
    }

    public void onCancelClick() {
        States.State<PDialogState>().onCancelClick();
    }
}
