/*
 * Plain data holder for one achievement record: its id, name and description, type and state
 * codes, step progress, and two icon strings, all as auto-properties.
 */
using System;
using UnityEngine;

[Serializable]
public class IvyAchievement
{
	public string id { get; set; }

	public string desc { get; set; }

	public string name { get; set; }

	public int type { get; set; }

	public int state { get; set; }

	public int curSteps { get; set; }

	public int totalSteps { get; set; }

	public string revealedIcon { get; set; }

	public string unlockIcon { get; set; }
}
