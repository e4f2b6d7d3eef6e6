/*
 * An empty MonoBehaviour subclass that declares no members of its own.
 */
using UnityEngine;

public class Behaviour : MonoBehaviour
{
    
}
