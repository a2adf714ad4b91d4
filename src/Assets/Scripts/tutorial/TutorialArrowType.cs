// Where a tutorial hint's arrow points from its text: bottom, bottom-left, bottom-right, top.
public enum TutorialArrowType
{
    B,
    BL,
    BR,
    T
}
