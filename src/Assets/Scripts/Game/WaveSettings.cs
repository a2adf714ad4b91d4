using UnityEngine;
using System.Collections.Generic;

/*
 * Скрипт для задания волны монстров и путей для них через редактор.
 */
public class WaveSettings : MonoBehaviour
{
	public int totalHP;//Суммарное кличество хп для волны
	public float hps;//кол-во хп/сек (коэффициент складывающий сложность)
	public float averageSubwaveTime = 10f;//среднее время подволны

	public bool extraDifficulty;

	int time;//время длится волна

	/* путь по которому идут монстры. Задаётся в инспекторе для
	 * каждай из волн. Как создавать пути описано в WavePath
	 */
	public WavePath[] _paths;
	int _pathsCount;

	WaveGroupOfMonsters[] _groups;

	List<SubWave> _subwaves = new List<SubWave>();


	void Awake ()
	{
		// A disabled component skips generation and leaves editor subwaves untouched.
		if (!enabled) return;

		_pathsCount = _paths.Length;
		
		_groups = GetComponentsInChildren<WaveGroupOfMonsters>();
		foreach (WaveGroupOfMonsters group in _groups)
		{
			group.init();
		}

		//очищаем подволны заданные в редакторе
		SubWave[] subwaves = GetComponentsInChildren<SubWave>();
		foreach (SubWave subwave in subwaves)
		{
			EnemySpawn[] spawns = subwave.GetComponentsInChildren<EnemySpawn>();
			foreach (EnemySpawn spawn in spawns)
			{
				DestroyImmediate(spawn.gameObject);
			}
			// Removes only the SubWave component; its GameObject stays.
			Destroy(subwave);
		}
		
		//Создаём подволны на основе путей, заданных в инспекторе
		foreach (WavePath path in _paths)
		{
			GameObject go = new GameObject();
			go.transform.parent = transform;
			go.name = "sw_" + path.name;

			SubWave subwave = go.AddComponent<SubWave>();
			subwave.path = path;
			
			_subwaves.Add(subwave);
		}

		//Считаем длину волны
		float tOtherValue = totalHP / hps;
		
		if (extraDifficulty)
		{
			time = (int)Mathf.Floor(tOtherValue);
		}
		else
		{
			time = (int)Mathf.Ceil(tOtherValue);
		}


		//рассчитываем кол-во подволн для данной волны
		int timeOfWave = time;
		List<int> averageSubwaveTimes = new List<int>();
		int subwaveCount = 0;
		// The first subwave gets 1.5x the average and the second 1.25x; the last takes whatever
		// remains. Insert(0) reverses the order, so the wave ramps up. With 34 s and average 10
		// the pieces are 15, 13, 6, stored as [6, 13, 15].
		while (timeOfWave > 0)
		{
			int time = extraDifficulty ? (int)Mathf.Ceil(averageSubwaveTime) : (int)Mathf.Floor(averageSubwaveTime);
			if (subwaveCount == 0)
			{
				time = (int)Mathf.Ceil(time * 1.5f);
			}
			else if (subwaveCount == 1)
			{
				time = (int)Mathf.Ceil(time * 1.25f);
			}
			
			if (timeOfWave < time)
			{
				time = timeOfWave;
				timeOfWave = 0;
			}
			else
			{
				timeOfWave -= time;
			}
			
			averageSubwaveTimes.Insert(0, time);
			subwaveCount++;
		}
		
		
		Debug.Log("Procedural generated wave " + name);
		for (int i = 0; i < averageSubwaveTimes.Count; i++)
		{
			Debug.Log("\tsubwave " + i + " : " + averageSubwaveTimes[i] + " seconds");
		}


		//Конструируем подволны
		int timeFromStart = 0;
		int x = 0;
		foreach (int hz in averageSubwaveTimes)
		{
			// Each subwave's budget is duration * hps plus the HP left over from the previous one.
			// For 6 s at 30 hp/s that is 180 + x.
			x = buildSubwave(timeFromStart, hz, (int)(hz * hps + x));
			timeFromStart += hz;
		}
		Debug.Log("HP last after wave building : " + x);
	}


	/*
	 * Возвращает кол-во оставшихся очков хп, которые надо распределить на следующую подволну.
	 */
	int buildSubwave(int timeFromStart, int duration, int hpToSpend)
	{
		List<WavePath> paths = new List<WavePath>();

		//Выбираем кол-во путей, по которым будем наступать
		//если на предыдущих волнах мало хп. а на данной большая подволна - будем тратить хп на кол-во врагов
		int pTC = (int)((_pathsCount * (duration + 1)) / averageSubwaveTime);
		//форсим кол-во путей
		if (pTC > _pathsCount)
		{
			pTC = _pathsCount;
		}
		
		if (pTC < 1)
		{
			pTC = 1;
		}
		
		if (pTC == _pathsCount && pTC > 1)
		{
			// When every path would be used, there is a 1 in 3 chance of dropping one.
			if (Random.Range(0,3) == 0)
				pTC--;
		}
		

		foreach (WavePath path in _paths)
		{
			paths.Add(path);
		}
		for (int i = 0; i < _pathsCount - pTC; i++)
		{
			paths.RemoveAt(Random.Range(0, paths.Count));
		}


		int hpToSpendOnPath = hpToSpend / pTC;
		// The integer-division remainder goes to the first path. Each path's leftover rolls into
		// the next, and the last leftover is returned. For 100 HP over 3 paths the first gets 34.
		int extraDifficulty = hpToSpend - hpToSpendOnPath * pTC;
		for (int i = 0; i < pTC; i++)
		{
			extraDifficulty = buildSubwavePath(paths[i], timeFromStart, duration, hpToSpendOnPath + extraDifficulty);
		}
		return extraDifficulty;
	}

	int buildSubwavePath(WavePath path, int timeFromStart, int duration, int hpToSpend)
	{
		//Выбираем группу монстров, которой будем пользоваться для создания данной подволны
		WaveGroupOfMonsters group = _groups[Random.Range(0, _groups.Length)];
		int vc = group.findVariationsRecursive(hpToSpend);
		int variantToUse = Random.Range(0, vc);

		//Находим набор монстров, необходимых для спаун за данную подволну
		List<WaveMonstersSet> monstersToSpawn = group.getVariantRecursive(hpToSpend, variantToUse);


		// This path's budget is dropped here, not carried over.
		if (monstersToSpawn == null)
		{
			Debug.LogWarning("can not build subwave (hpToSpend: " + hpToSpend + ")");
			return 0;
		}

		//Calc HP monster set
		int hpSet = 0;
		foreach (WaveMonstersSet set in monstersToSpawn)
		{
			hpSet += set.chars.maxHitPoints * set.count;
		}
		
		//Обновляем таймлайн на основе полученных монстров
		List<SubWave> availableWaves = new List<SubWave>();
		foreach (SubWave subwave in _subwaves)
		{
			if (subwave.path == path)
			{
				availableWaves.Add(subwave);
			}
		}

		float timeOffset = 0;
		foreach (WaveMonstersSet set in monstersToSpawn)
		{
			for (int i = 0; i < set.count; i++)
			{
				addEnemySpawn(availableWaves[Random.Range(0, availableWaves.Count)], timeFromStart + timeOffset, set.monster);
				// Spawns follow each other 1 to 2 seconds apart, starting at timeFromStart.
				timeOffset += 1 + Random.value;
			}
		}

		return hpToSpend - hpSet;
	}

	void addEnemySpawn(SubWave subwave, float timeOffset, GameObject monster)
	{
		GameObject go = new GameObject();
		go.transform.parent = subwave.transform;
		EnemySpawn unit = go.AddComponent<EnemySpawn>();
		unit.delaySeconds = timeOffset;
		unit.enemyPrefab = monster;
	}


	void Update ()
	{	
	}
}
