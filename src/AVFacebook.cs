/*
 * Declares two parameterless delegate types used as event callbacks elsewhere.
 */
using UnityEngine;

public delegate void FacebookLoginHandler();

public delegate void FacebookFriendHandler();
