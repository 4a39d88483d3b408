/*
 * Looks up the game controller and hero by tag on every call, so callers cache the result in
 * Start.
 */
using UnityEngine;

public static class Utils {

	public static GameController GetGameController() {
		return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}

	public static HeroController GetHero() {
		return GameObject.FindGameObjectWithTag("Player").GetComponent<HeroController>();
	}

}
