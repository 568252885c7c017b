/*
 * Holds one static GameObject reference, SelectedCar, that any script can read or set.
 */
using UnityEngine;

public static class RaceManagerStaticData
{
    public static GameObject SelectedCar;
}
