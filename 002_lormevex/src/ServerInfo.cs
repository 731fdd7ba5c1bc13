/*
 * Serializable settings for one LormevexServer.SERVER target, named after its enum value; URL,
 * code and version start as placeholders.
 */
using UnityEngine;

[System.Serializable]
public class ServerInfo {
	
	[HideInInspector]
	public string name;
	[HideInInspector]
	public LormevexServer.SERVER targetServer;
	public string URL = "empty";
	public string gameCode = "empty";
	public string version = "0.0";
	
	public ServerInfo(LormevexServer.SERVER s)
	{
		name = s.ToString();
		targetServer = s;
	}
}
