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
		[NonSerialized] internal IEnumerator Routine;

		internal static void Add(_Alert a)
		{
			a.Turn = Instance.Turn;
			if(!Instance.Party.Alerts.Contains(a))
			{
				Instance.Party.Alerts.Insert(0, a);
				a.Routine = Instance.Game.Alerts.Move(a);
				Main.Engine.StartCoroutine(a.Routine);
			}
			else
			{
				Instance.Game.Alerts.Refresh(a);
			}
		}
	}
}
