/*
 * Plain data holding tutorial progress, shared through Global.instance.playerManager.tutorial; the
 * tutorial managers read the win count and flags and raise the open counters.
 */
using System.Collections.Generic;

public class TutorialSave
{
    public int numOfWins = 0;
    public int numOfLesions = 0;
    public bool secondMapWasOpened = false;
    public bool anthillWasOpened = false;

    public int shopWasOpened = 0;
    /// <summary>
    /// Counts every skills visit; AnthillTutorialManager shows hints on the first two.
    /// </summary>
    public int skillsWasOpened = 0;
    public int trapsWasOpened = 0;
    public int upgradesWasOpened = 0;
    
    public bool firstInstructionsShowed = false;
    public bool firstTurretBuilt = false;
    public bool firstWaveStarted = false;
    
    public List<string> encounteredMonsters = new List<string>();

    public bool tutorIsActive = true;

    public bool trapTutorialShowed = false;
    public bool trapTutorialInAnthillShowed = false;
}
