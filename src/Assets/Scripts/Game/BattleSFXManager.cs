/*
 * Spawns and drives battle feedback effects. AnthillSFXManager switches emission on or off for
 * three particle systems together. BattleSFXManager places floating number texts under
 * interfacePanel and flies a gears-trail effect from a given transform to gearsCounter with
 * iTween. When that flight completes, it pulses the counter's TweenScale and winds the trail down.
 * It also starts and stops the jackpot rain and fanfare systems and a timed gears explosion, and
 * its tweens and rain systems run independently of Time.timeScale.
 */
using UnityEngine;
using System.Collections;

public class AnthillSFXManager : MonoBehaviour
{
	public ParticleSystem anthillDustParticles;
	public ParticleSystem crystalsFlash;
	public ParticleSystem goldFlash;
	
	/// <summary>
	/// Turns emission on for all three systems, and stopAnthillFXs turns it off again; turning
	/// emission off stops new particles but lets existing ones live out their lifetime.
	/// </summary>
	public void playAnthillFXs()
	{
		anthillDustParticles.enableEmission = true;
		crystalsFlash.enableEmission = true;
		goldFlash.enableEmission = true;
	}
	
	public void stopAnthillFXs()
	{
		anthillDustParticles.enableEmission = false;
		crystalsFlash.enableEmission = false;
		goldFlash.enableEmission = false;
	}
}

public class BattleSFXManager : MonoBehaviour
{
	/// <summary>
	/// Plain number text used by playGearsTrailFX; the single and splash prefabs below are picked
	/// by damage type in playDamageTextFX, which reads only the 01 to 03 variants.
	/// </summary>
	public GameObject hudTextGO;
	
	public GameObject single01TextPrefab;
	public GameObject single02TextPrefab;
	public GameObject single03TextPrefab;
	public GameObject single04TextPrefab;
	public GameObject single05TextPrefab;
	
	public GameObject splash01TextPrefab;
	public GameObject splash02TextPrefab;
	public GameObject splash03TextPrefab;
	public GameObject splash04TextPrefab;
	public GameObject splash05TextPrefab;
	
	public GameObject gearsTrailFX;
	public TimeIgnorParticleSystem gearsRainFX;
	public TimeIgnorParticleSystem hummersRainFX;
	public TimeIgnorParticleSystem crystalRedRainFX;
	public TimeIgnorParticleSystem crystalBlueRainFX;
	public TimeIgnorParticleSystem goldRainFX;
	public TimeIgnorParticleSystem fanfares1;
	public TimeIgnorParticleSystem fanfares2;
	
	public GameObject interfacePanel;
	
	public Transform gearsCounter;
	
	public GameObject gearsExplosionPrefab;
	
	public Transform nextWaveBttn;
	
	public iTween.EaseType easeType = iTween.EaseType.easeInOutExpo;
	
	public void playGearsTrailFX(Transform bugPos, int count)
	{
		// The text is parented to interfacePanel and then given bugPos's world position so it
		// appears over the bug; localScale is reset after parenting because reparenting keeps
		// world scale.
		GameObject damageText = Instantiate(hudTextGO) as GameObject;
		damageText.transform.parent = interfacePanel.transform;
		damageText.transform.position = bugPos.position;
		damageText.transform.localScale = Vector3.one;
		damageText.GetComponent<HUDText>().play(count);
		GameObject tmp = Instantiate(gearsTrailFX, bugPos.position, bugPos.rotation) as GameObject;
		
		// iTween reads these keys: after one second it calls onGearTrailFinished on this object,
		// passing the trail object, and ignoretimescale keeps the flight moving even when
		// Time.timeScale is reduced or zero.
		Hashtable to = new Hashtable();
		to.Add("position", gearsCounter.position);
		to.Add("time", 1);
		to.Add("easetype", easeType);
		to.Add("oncomplete","onGearTrailFinished");
		to.Add("oncompletetarget", gameObject);
		to.Add("oncompleteparams", tmp);
		to.Add("ignoretimescale", true);
		iTween.MoveTo(tmp, to);
	}
	
	public void showGearsExplosion(Transform bugPos)
	{
		StartCoroutine(gearsExplosion(bugPos));
	}
	
	public void playDamageTextFX(Transform bugPos, Unit.DamageType damageType, bool isSplash, int hp)
	{
		GameObject damageTextPrefab = null;
		// The isSplash flag selects the splash prefab set instead of the single set; the damage
		// type then selects a prefab within that set.
		if (!isSplash)
		{
			switch (damageType)
			{
			case Unit.DamageType.Type1 : damageTextPrefab = single01TextPrefab; break;
			case Unit.DamageType.Type2 : damageTextPrefab = single02TextPrefab; break; 
			case Unit.DamageType.Type3 : damageTextPrefab = single03TextPrefab; break;
			}
		}
		else
		{
			switch (damageType)
			{
			case Unit.DamageType.Type1 : damageTextPrefab = splash01TextPrefab; break;
			case Unit.DamageType.Type2 : damageTextPrefab = splash02TextPrefab; break; 
			case Unit.DamageType.Type3 : damageTextPrefab = splash03TextPrefab; break;
			}
		}
		
		GameObject damageText = Instantiate(damageTextPrefab) as GameObject;
		damageText.transform.parent = interfacePanel.transform;
		// A jitter of up to 0.02 horizontally and 0.01 vertically in world units keeps several
		// hits on the same bug from stacking exactly on top of each other.
		damageText.transform.position = bugPos.position + new Vector3(Random.Range(-0.02f,0.02f),Random.Range(-0.01f,0.01f),0);
		damageText.transform.localScale = Vector3.one;
		damageText.GetComponent<HUDText>().play(hp);
	}
	
	/// <summary>
	/// Runs as iTween's oncomplete callback. It replays the counter's scale tween from the
	/// beginning so each arriving trail pulses the counter, then stops emission and destroys the
	/// trail one second later so particles already emitted can finish.
	/// </summary>
	private void onGearTrailFinished(GameObject go)
	{
		TweenScale TS = gearsCounter.GetComponent<TweenScale>();
		TS.ResetToBeginning();
		TS.PlayForward();
		go.GetComponent<ParticleEmitter>().emit = false;
		Destroy(go, 1);
	}
	
	/// <summary>
	/// Fanfares always play. Gold gives only the gold rain; otherwise the four non-gold rains
	/// start. stopJackpotFX stops all five rains but not the fanfares.
	/// </summary>
	public void playJackpotFX(bool isGold)
	{
		fanfares1.play();
		fanfares2.play();
		if (isGold)
			goldRainFX.play();
		else
		{
			hummersRainFX.play();
			gearsRainFX.play();
			crystalBlueRainFX.play();
			crystalRedRainFX.play();
		}
	}
	
	public void stopJackpotFX()
	{
		hummersRainFX.stop();
		gearsRainFX.stop();
		crystalBlueRainFX.stop();
		crystalRedRainFX.stop();
		goldRainFX.stop();
	}
	
	public void showNextWaveBonus(int points)
	{
		// Reuses the gears trail with the next-wave button as its origin, so the bonus number
		// appears there and flies to the counter.
		playGearsTrailFX (nextWaveBttn, points);
	}
	
	private IEnumerator gearsExplosion(Transform bugPos)
	{
		GameObject tmp = Instantiate(gearsExplosionPrefab, bugPos.position, bugPos.rotation) as GameObject;
		// WaitForSeconds uses scaled time, so slowing or pausing the game also delays the moment
		// emission is cut.
		yield return new WaitForSeconds(1);
		tmp.GetComponent<ParticleEmitter>().emit = false;
	}
}
