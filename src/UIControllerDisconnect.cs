/*
 * Keeps a static, duplicate-free list of controller map names that every instance shares.
 * disconnectInProgress can be read from anywhere but set only inside the class.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class UIControllerDisconnect : MonoBehaviour
{
	public static bool disconnectInProgress { get; private set; }

	public static void ClearEnabledControllerMaps()
	{
		enabledControllerMaps.Clear();
	}

	public static void AddEnabledControllerMap(string controllerMap)
	{
		// This check stops a map from being added twice.
		if (!enabledControllerMaps.Contains(controllerMap))
		{
			enabledControllerMaps.Add(controllerMap);
		}
	}

	[SerializeField]
	private GameObject disconnectCanvas;

	private static List<string> enabledControllerMaps = new List<string>();
}
