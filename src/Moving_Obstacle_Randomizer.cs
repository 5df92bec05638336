/*
 * Starts each copy's Move animation at a random point so copies move out of step.
 */
using System;

[Serializable]
public class Moving_Obstacle_Randomizer : UnityEngine.MonoBehaviour
{
	// Use this for initialization
	public virtual void Awake()
	{
		this.animation["Move"].normalizedTime = UnityEngine.Random.value;
	}
}
