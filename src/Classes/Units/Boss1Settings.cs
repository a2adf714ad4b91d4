/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;


public class Boss1Settings : MonoBehaviour
{
}
