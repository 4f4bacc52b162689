/*
 * Progress for a single mission: its unlock flag, best star count and completed objectives.
 */
using System.Collections.Generic;

public class MissionProgress
{
	public Mission mission;
	public bool unlocked;
	public int bestStars;
	public List<MissionObjective> objectivesCompleted = new List<MissionObjective>();
}
