/*
 * Declares four touch phase values and a sender-and-EventArgs delegate type.
 */
using System;
using UnityEngine;

public enum AceTouchType
{
	HOVER,
	DOWN,
	UP,
	TAP
}

public delegate void ObjectTouch(object sender, EventArgs e);
