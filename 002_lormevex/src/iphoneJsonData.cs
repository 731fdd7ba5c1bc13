/*
 * Field-only holder pairing a JSON string with an arg string.
 */
using UnityEngine;

public class iphoneJsonData {
	public string jsonStr;
	public string arg;
}
