/*
 * Declares callbacks taking a Transform with its index, plus one parameterless callback.
 */
using UnityEngine;

public delegate void EventObjectSelected(Transform trans, int index);

public delegate void EventNearestObject(Transform trans, int index);

public delegate void ProfilePictureDownloaded();
