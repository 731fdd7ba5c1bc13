/*
 * Declares a command-and-payload completion callback and enums naming ad networks and stores.
 */
using UnityEngine;

public delegate void RequestComplete(string cmd, object data);

public enum Ad
{
	ADPOST,
	ADAM,
	ADMOB,
	CAULY,
}

public enum Store
{
	AppStore,
	GooglePlay,
	Tstore,
	SamSung,
}
