/*
 * Deactivates this GameObject at start when a restriction flag is set but the matching mode is
 * off. Demo mode is on if the game settings say so or if a "+demomode" command-line argument is
 * present.
 */
using UnityEngine;
using System;
using yaga.code.game.utils;
using yaga.code.engine.debug.console;

public class HideInSpecialConditions : MonoBehaviour
{
	public bool RestrictToDemo;

	public bool RestrictToDevMode;

	void Start()
	{
		bool isDemoMode = false;
		if (YagaGame.MetaData != null)
		{
			isDemoMode = YagaGame.MetaData.Settings.IsDemoMode;
		}
		bool isDevMode = YagaGame.IsDevMode;

		// The command-line switch can only turn demo mode on, never off, and it matches regardless
		// of letter case.
		foreach (string arg in Environment.GetCommandLineArgs())
		{
			if (arg.Equals("+demomode", StringComparison.InvariantCultureIgnoreCase))
			{
				isDemoMode = true;
			}
		}

		if(RestrictToDemo && !isDemoMode) { gameObject.SetActive(false); }
		if(RestrictToDevMode && !isDevMode) { gameObject.SetActive(false); }
	}
}
