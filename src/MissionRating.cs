/*
 * One star tier: GameOver awards these stars when the final population reaches minPopulation.
 */
using System;

[Serializable]
public class MissionRating
{
	public int stars;
	public int minPopulation;
}
