/*
 * Declares a serializable enum of four values, None through PermaLocked.
 */
using System;
using UnityEngine;

[Serializable]
public enum MovementTransferOnJump{
	None,
	InitTransfer,
	PermaTransfer,
	PermaLocked
}
