/*
 * A lobbed shell that also leaves a puddle where it lands. After the base explosion it creates a
 * randomly chosen puddle prefab at that point and passes it the shell's faction.
 */
using UnityEngine;

public class PuddleBullet : BulletTarget
{
    public GameObject puddlePrefab;
    public GameObject[] puddlePrefabs;

    protected override void onExploded( Vector3 pos )
	{
		base.onExploded( pos );

        if(puddlePrefabs.Length > 0)
        {
            // Random.Range with ints excludes the upper bound, so every index is valid; an empty
            // array spawns no puddle.
            int index = Random.Range(0, puddlePrefabs.Length);

            GameObject go = (GameObject)Instantiate(puddlePrefabs[index]);
            go.transform.position = pos;
            TurretPuddle tp = go.GetComponent<TurretPuddle>();
            tp.init( _faction );
        }
	}    
}
