/*
 * Animates a UILabel counting from its last shown number to a new one with iTween, in real time
 * regardless of time scale, and replays an attached TweenScale if there is one.
 */
using UnityEngine;
using System.Collections;

public class CounterAnimator : MonoBehaviour 
{
	private UILabel	label;

	private int currentValue;
	
	public float duration = 1.0f;
	
	void	Awake()
	{
		label = gameObject.GetComponent<UILabel>();
	}
	
	public void play(int finishValue)
	{
		// Stopping the running tween first makes a new play start from the value the label has
		// reached; for example, interrupted at 40 on the way to 100, a call with 150 counts from
		// 40 to 150.
		iTween.Stop(gameObject);

		int startValue = currentValue;
		
		Hashtable hashTable = new Hashtable();
		hashTable.Add("from", startValue);
		hashTable.Add("to", finishValue);
		hashTable.Add("time", duration);
		hashTable.Add("onupdate", "updateLable");
		hashTable.Add("ignoretimescale", true);
		iTween.ValueTo(gameObject, hashTable);
	
		TweenScale scale = gameObject.GetComponent<TweenScale>();
		if (scale != null)
		{
			scale.ResetToBeginning();
			scale.PlayForward();
		}
	}
	
	/// <summary>
	/// iTween calls this by name on each update, so renaming it means changing the onupdate string
	/// too; currentValue keeps the last shown number for the next play.
	/// </summary>
	private void	updateLable(int val)
	{
		currentValue = val;
		label.text = currentValue.ToString();
	}
}
