/*
 * An empty component that marks a shell's "view" child so bullets can find it with
 * GetComponent<ShellView>.
 */
using UnityEngine;

public class ShellView : MonoBehaviour
{

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}
}
