/*
 * Keeps a grid of icons for newly met bugs. addNew reads the bug's stats and adds an icon whose
 * callback removes that icon and opens the bug info window. When the bug name is listed in
 * bugsWithTutorial, it also pushes a tutorial state that shows a comic. removeChild keeps the
 * list, the icon object and the grid layout in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewBagsInfoManager : MonoBehaviour
{
    public UIGrid iconsGrid;
    public GameObject iconPrefab;
    public GameObject tutorComixPrefab;
    public List<GameObject> _icons = new List<GameObject>();

    public void addNew(GameObject bug, Vector3 pos)
    {
        Unit unitChars = bug.GetComponent<Unit>();
        UnitCharacteristics chars = bug.GetComponent<UnitCharacteristics>();
        GameObject icon = Instantiate(iconPrefab) as GameObject;
        _icons.Add(icon);
        icon.transform.parent = iconsGrid.transform;
        icon.transform.localScale = Vector3.one;
        icon.transform.position = pos;
        iconsGrid.repositionNow = true;
        // The name and stats are read into locals, so the icon callback shows the values taken
        // when the icon was added.
        string type = bug.name;
        int attack = chars.attack;
        int hp = chars.maxHitPoints;
        int speed = chars.speed;
        BugPropertyPic pic1 = unitChars.propertyPic1;
        BugPropertyPic pic2 = unitChars.propertyPic2;
        BugPropertyPic pic3 = unitChars.propertyPic3;

        icon.GetComponent<NewBugIcon>().init(type, (() =>
        {
            removeChild(icon);
            BattleUI.instance.bugInfoWindow.init(type, attack, hp, speed, pic1, pic2, pic3);
        }));

        //tutorComix init
        if (Global.instance.bugsWithTutorial.IndexOf(type) != -1)
        {
            States.Push<PTutorialState>();
            States.State<PTutorialState>().showBugComix(tutorComixPrefab, type);
        }
    }

    public void deinit()
    {
        // Walks the list backward because removeChild removes entries from _icons during the loop.
        for (int i = _icons.Count - 1; i >= 0; i--)
        {
            removeChild(_icons[i]);
        }
    }

    public void onHiderClick()
    {
    }

    private void removeChild(GameObject icon)
    {
        _icons.Remove(icon);
        icon.GetComponent<NewBugIcon>().deinit();
        Destroy(icon);
        // Asks the grid to lay out the remaining icons again.
        iconsGrid.repositionNow = true;
    }
}
