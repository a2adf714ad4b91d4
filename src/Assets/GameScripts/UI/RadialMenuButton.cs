/*
 * Base radial menu button holding an icon sprite; hide and show switch its whole object off and
 * on.
 */
using UnityEngine;

public class RadialMenuButton : MonoBehaviour
{
    public UISprite iconSprite;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }
}
