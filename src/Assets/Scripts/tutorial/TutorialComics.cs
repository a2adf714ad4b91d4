/*
 * Shows one comic page from a tutorial sequence and reports Next or Skip back to PTutorialState
 * with its tutorial id before destroying itself. init loads the sprite for the screen definition,
 * scales it for SD and fetches the localized description.
 */
using UnityEngine;

public class TutorialComics : MonoBehaviour
{
    public UI2DSprite image;
    public SpriteResizable spriteResizable;
    public GameObject nextButton;
    public GameObject skipButton;
    public GameObject okButton;
    public UILabel description;

    private int _tutorId;

    private Vector3 initialImageOffset;

    void Awake()
    {
        // Stored before init moves the image, so MakePixelPerfect always starts from the prefab
        // offset.
        initialImageOffset = image.transform.localPosition;
    }

    public void init(bool last, int tutorId, string tutorPath, string tutorName)
    {
        setButtonsState(last);

        _tutorId = tutorId;

        image.sprite2D.name = tutorName;
        // Example: turrets/ and tut_img1_turret_A01_1 give turrets/tut_img1_turret_A01_1/.
        spriteResizable.spritesPath = tutorPath + tutorName + "/";

        ResolutionHelper.updateNGUISpriteAtlas (spriteResizable);
		Utils.MakePixelPerfect(image, initialImageOffset);
        if (ResolutionHelper.getDefinition() == "SD")
        {
            image.transform.localScale = new Vector3(2f, 2f, 2f);
        }

        description.text = LocDB.Get("#" + tutorName + "_desc");
    }

    public void onNextClick()
    {
        States.State<PTutorialState>().onNextClick(_tutorId);
        Destroy(gameObject);
    }

    public void onSkipClick()
    {
        States.State<PTutorialState>().onSkipClick(_tutorId);
        Destroy(gameObject);
    }

    private void setButtonsState(bool single)
    {
        // A last page shows only OK; earlier pages show Next and Skip.
        nextButton.SetActive(!single);
        skipButton.SetActive(!single);
        okButton.SetActive(single);
    }
}
