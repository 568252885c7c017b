/*
 * Bit flags for flipping and rotating tiles, shifted to bits 24, 25 and 26 and combinable with
 * bitwise OR.
 */
using UnityEngine;
[System.Flags]
public enum tk2dTileFlags
{
	None = 0,
	FlipX   = 0x0100 << 16,
	FlipY   = 0x0200 << 16,	
	Rot90   = 0x0400 << 16,
}
