using UnityEngine;

/// <summary>
/// Only exposes the credits window for other code to reach.
/// </summary>
public class CreditsGUI : MonoBehaviour 
{
    public CreditsWindow window;
}
