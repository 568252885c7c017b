/*
 * Lists message-box button layouts: a YES/NO pair or a single OK.
 */
using UnityEngine;

public enum AVMsgBoxType {
	YES_NO = 0,
	OK,
}
