/*
 * Scene marker that carries only a flip flag.
 */
using UnityEngine;

public class FencePlace : MonoBehaviour 
{
	public bool flip;
}
