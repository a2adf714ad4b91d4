// A bug's or a turret's property: the value is the sprite name of its picture and, with "#", its loc key.
// None shows an empty slot; unknown hides the slot.
public enum BugPropertyPic
{
    None,
    unknown
}
