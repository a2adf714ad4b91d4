/*
 * Holds the BuyConsumablesWindow reference for the screen that owns it.
 */
using UnityEngine;

public class BattleBuyGUI : MonoBehaviour 
{
    public BuyConsumablesWindow buyWindow;
}
