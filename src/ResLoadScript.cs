/*
 * Empty component that hosts the resource handlers' coroutines.
 */
using UnityEngine;

public class ResLoadScript : MonoBehaviour
{
}
