/*
 * Alerts remember the turn they were raised on. Add puts a new alert at the head of the player
 * party's list and starts its move animation as a coroutine, or only refreshes an alert already
 * listed.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
namespace Politics
{
	[Serializable] public class _Alert : _Data
	{
		internal int Turn;
		/// <summary>
		/// Not serialized, so a loaded alert has no routine until it is added again.
		/// </summary>
		[NonSerialized] internal IEnumerator Routine;

		internal static void Add(_Alert alert)
		{
			alert.Turn = Instance.Turn;
			if(!Instance.Party.Alerts.Contains(alert))
			{
				Instance.Party.Alerts.Insert(0, alert);
				alert.Routine = Instance.Game.Alerts.Move(alert);
				Main.Engine.StartCoroutine(alert.Routine);
			}
			else
			{
				Instance.Game.Alerts.Refresh(alert);
			}
		}
	}
}
