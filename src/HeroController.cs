using UnityEngine;

/// <summary>
/// The player's hero, on the object tagged Player, where Utils.GetHero finds it.
/// </summary>
public class HeroController : MonoBehaviour {
}
