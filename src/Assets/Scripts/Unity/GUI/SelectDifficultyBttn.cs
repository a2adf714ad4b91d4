/*
 * One difficulty button on the level difficulty screen. init either locks it, or unlocks it and
 * fills it through setInfo with the gold reward and the crystal count it is given.
 */
using UnityEngine;

public class SelectDifficultyBttn : MonoBehaviour {
    public enum Difficulty {
        Normal,
        Hard,
        Hardcore
    }

    public Difficulty difficulty;
    public UILabel goldCount;

    public GameObject cryst1;
    public GameObject cryst2;
    public GameObject cryst3;
    public GameObject arrow;

    public GameObject lockPanel;
    public GameObject crystalsPanel;

    public GameObject vSign;

    public void init(int gold, int crystals, bool isLocked) {
        if (isLocked) {
            lockPanel.SetActive(true);
            crystalsPanel.SetActive(false);
            // A locked button loses its collider so it cannot be clicked, and its gold label and
            // crystal icons keep whatever they showed before.
            GetComponent<BoxCollider>().enabled = false;
            vSign.SetActive(false);
        } else {
            lockPanel.SetActive(false);
            crystalsPanel.SetActive(true);
            GetComponent<BoxCollider>().enabled = true;

            setInfo(gold, crystals);
        }
    }

    /// <summary>
    /// Hides every crystal icon and the arrow first, so at most one indicator ends up visible. A
    /// count of 0 shows the arrow, 1 to 3 show the matching crystal icon if one is assigned, and
    /// any other value shows none.
    /// </summary>
    public void setInfo(int gold, int crystals) {
        if (cryst1 != null) {
            cryst1.SetActive(false);
        } 

        if (cryst2 != null) {
            cryst2.SetActive(false);
        } 

        if (cryst3 != null) {
            cryst3.SetActive(false);
        } 
        arrow.SetActive(false);

        switch (crystals) {
            case 0:
                arrow.SetActive(true);
                break;
            case 1:
                if (cryst1 != null) {
                    cryst1.SetActive(true);
                } 
                break;
            case 2:
                if (cryst2 != null) {
                    cryst2.SetActive(true);
                } 
                break;
            case 3:
                if (cryst3 != null) {
                    cryst3.SetActive(true);
                } 
                break;
        }

        // The check mark shows for any count above zero, including values above 3.
        vSign.SetActive(crystals > 0);

        goldCount.text = gold.ToString();
    }
}
