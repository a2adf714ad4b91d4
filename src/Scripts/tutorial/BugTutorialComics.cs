/*
 * Shows one bug info page. init derives the sprite, path and description key from the bug name,
 * and OK reports NONE to PTutorialState and destroys the page.
 */
using UnityEngine;

public class BugTutorialComics : MonoBehaviour
{
    public UI2DSprite image;
    public SpriteResizable spriteResizable;

    public UILabel info;

    private int id;

    private Vector3 initialImageOffset;

    void Awake()
    {
        // Captured before init moves the image, keeping the prefab offset for MakePixelPerfect.
        initialImageOffset = image.transform.localPosition;
    }

    public void init(string bugName)
    {
        // Example: spider gives tut_img1_spider, the path bug info/tut_img1_spider/ and the key
        // #tut_desc_spider.
        string bugSpriteName = "tut_img1_" + bugName;
        string bugDescriptionName = "#tut_desc_" + bugName;

        image.sprite2D.name = bugSpriteName;

        spriteResizable.spritesPath = "bug info/" + bugSpriteName + "/";
        spriteResizable.bundleType = AssetBundleType.tutorial;

        ResolutionHelper.updateNGUISpriteAtlas(spriteResizable);
        Utils.MakePixelPerfect(image, initialImageOffset);
        if (ResolutionHelper.getDefinition() == "SD")
        {
            image.transform.localScale = new Vector3(2f, 2f, 2f);
        }

        info.text = LocDB.Get(bugDescriptionName);
    }

    public void onOKClick()
    {
        States.State<PTutorialState>().onOKClick(TutorialManager.NONE);
        Destroy(gameObject);
    }
}
