// The layers an Ellipse collider is registered on in the OrientationSystem: the units' bodies (the default,
// which a new trigger checks) and the turrets'.
public enum EllipseLayer
{
    Units,
    Turrets
}
