/*
 * Declares a parameterless delegate type named Interaction for simple event callbacks.
 */
using UnityEngine;

public delegate void Interaction();
