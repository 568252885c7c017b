/*
 * Declares a callback receiving a failed AVInAppID, and one taking no arguments.
 */
using UnityEngine;
using SimpleJSON;

public delegate void PurchaseFailedHandler(AVInAppID id);

public delegate void InAppBoughtFunction();
