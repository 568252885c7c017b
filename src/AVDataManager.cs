/*
 * Declares callbacks for ad data changes and for an ad image arriving for a slot id.
 */
using UnityEngine;

public delegate void EventAdData();

public delegate void EventAdImage( string slotId );
