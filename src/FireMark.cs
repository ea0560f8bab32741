/*
 * An empty component type that adds no data or behaviour of its own.
 */
using UnityEngine;

public class FireMark : MonoBehaviour
{
  
}
