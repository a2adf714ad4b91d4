/*
 * One line of a dialog: the speaking character, the side of the window it appears on and its text.
 * getCharacterKey turns the character into a localization key.
 */
using UnityEngine;

[System.Serializable]
public class DialogReplyData
{
    [SerializeField, HideInInspector]
    public string texturePath = null;


    public Texture texture
    {
        get
        {
            return null;
        }
    }
    public ReplySide side;
    public DialogCharacter character;


    public string text;

    public enum ReplySide
    {
        Left,
        Right
    }

    public enum DialogCharacter
    {
        KingKarl,
        Ant1,
        Pack,
        Girs,
        Spider,
        Bob,
        Boss1,
        Boss2,
        Boss3
    }

    /// <summary>
    /// Maps each character to its "#"-prefixed localization key. Any value outside the enum, such
    /// as a raw (DialogCharacter)42, falls to the default branch and yields the king's key
    /// "#char_king".
    /// </summary>
    public string getCharacterKey()
    {
        switch (character)
        {
            case DialogCharacter.KingKarl:
                return "#char_king";
            case DialogCharacter.Ant1:
                return "#char_corporal";
            case DialogCharacter.Pack:
                return "#char_sem";
            case DialogCharacter.Girs:
                return "#char_dot";
            case DialogCharacter.Spider:
                return "#char_pauk";
            case DialogCharacter.Bob:
                return "#char_ralph";
            case DialogCharacter.Boss1:
                return "#char_boss1";
            case DialogCharacter.Boss2:
                return "#char_boss2";
            case DialogCharacter.Boss3:
                return "#char_boss3";
            default:
                return "#char_king";
        }
    }
}
