using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset holding the replies of one dialog, tied to a level number and to the moment in a battle it
/// belongs to.
/// </summary>
public class DialogData : ScriptableObject
{
    public enum DialogTime
    {
        BeforeBattle,
        BeginBattle,
        EndBattle,
        AfterBattle,
        MiddleBattle
    }

    public int level;
    public DialogTime time;

    [HideInInspector]
    public List<DialogReplyData> replies = new List<DialogReplyData>();


}
