/*
 * Slows through ChangeStatsEffect and can show an icon. init must store the icon prefab before
 * Start runs. Start then places a copy under the unit's view child, at the position of that
 * child's aim child. OnDestroy removes the icon after the base takes back the stat change.
 */
using UnityEngine;

public class SlowEffect : ChangeStatsEffect
{
    public GameObject icon;
    private GameObject iconPrefab; 

    public void init(GameObject sr)
    {
        this.iconPrefab = sr;
    }

    protected override void Start()
    {
        base.Start();

        if (this.iconPrefab != null)
        {
            GameObject viewContainer = unit.transform.FindChild("view").gameObject;
            icon = Instantiate(iconPrefab) as GameObject;
            icon.transform.parent = viewContainer.transform;
            icon.transform.position = viewContainer.transform.FindChild("aim").position;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (this.icon != null)
        {
            Destroy(this.icon);
        }

        this.iconPrefab = null;
    }
}
