/*
 * Relays the onKilled animation event to its Mosquito.
 */
using UnityEngine;

public class MosquitoAnimEvents : MonoBehaviour
{
	public Mosquito owner;

	public void onKilled ()
	{
		owner.onDeathAnimEnded();
	}
}
