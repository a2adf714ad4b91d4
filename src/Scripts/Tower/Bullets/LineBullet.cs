/*
 * A beam shell: init applies the hit at once and stretches the beam sprite from the aim point back
 * to the launch point, while onShotAnim plays the impact and onShotEnd removes the object.
 */
using UnityEngine;

public class LineBullet : Bullet
{
    private Vector3 _aimPos;

    protected override void Awake()
    {
        // Sets the asset folder and bundle before base.Awake is called.
        spritesPath = "turret_" + turretType + "/";
        bundleType = AssetBundleType.turrets;

        base.Awake();
    }

    public override void init( Turret owner_, GameObject target_, Vector3 lastTargetPos_, Vector3 viewPosition, Vector3 viewRotation, int shellSpeed, int splashRadius, Vector2 dispersion )
    {
		base.init( owner_, target_, lastTargetPos_, viewPosition, viewRotation, shellSpeed, splashRadius, dispersion );
		
        if (target_ != null)
        {
            Unit unit = target_.GetComponent<Unit>();

            GameObject viewGO = target_.transform.FindChild("view").gameObject;

            Transform tr = viewGO.transform.FindChild("aim");
            if (tr != null)
            {
                viewGO = tr.gameObject;
            }

            _aimPos = viewGO.transform.position;

            // A dead target only sets the beam's end point; no hit is applied.
            if(unit != null && !unit.isDead())
            {
                _aimPos = BaseGameSettings.gamePositionInFront(_aimPos);
                applyAtUnit(unit, false);
            }
        }
        else
        {
            _aimPos = lastTargetPos_;
        }

        // hack
        Vector2 aimPos = (Vector2)viewPosition - (Vector2)_aimPos;

        float dist = aimPos.magnitude;
        // Angle counterclockwise from straight down, plus 180.
        float viewAngle = Utils.angleCounterClockwiseDeg(-Vector2.up, aimPos) + 180; // hack -Vector2.up

        Vector3 tmpPos = _aimPos;
        tmpPos.z = BaseGameSettings.gamePositionZ(tmpPos);

        ShellView view = transform.FindChild("view").GetComponent<ShellView>();
        view.transform.position = tmpPos; // hack
        view.transform.rotation = Quaternion.Euler(0, 0, viewAngle); 
        // Length scales with distance by 8.35; a distance of 2 gives a y scale of 16.7.
        view.transform.localScale = new Vector3(1, 8.35f * dist, 0);
	}

    /// <summary>
    /// Plays the impact at the stored aim point; the hit was already applied in init.
    /// </summary>
    void onShotAnim()
    {
        onExploded(_aimPos);
    }

    void onShotEnd()
    {
        Destroy(gameObject);
    }
}
