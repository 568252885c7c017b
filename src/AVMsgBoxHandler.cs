/*
 * Declares a message-box callback and the responses it can receive: YES, NO or OK.
 */
using UnityEngine;

public delegate void AVMsgBoxHandler(AVMsgBoxResponse response);

public enum AVMsgBoxResponse {
	YES = 0,
	NO,
	OK,
}
