// Stands in for Unity's UnityEngine.Events (UnityAction, UnityEvent): the calls wired in the editor, then the listeners added at runtime, run on Invoke.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// A call wired in the editor (Host.Wire): the target's method with no argument, an int or an object.
	[Serializable]
	class PersistentCall
	{
		internal Object target, objectArgument;
		internal string method;
		internal int intArgument, mode;
		internal object[] Arguments => mode == 1 ? new object[] { intArgument } : mode == 2 ? new object[] { objectArgument } : new object[0];
		internal void Invoke()
		{
			var args = Arguments;
			if (target) target.GetType().GetMethods().First(m => m.Name == method && m.GetParameters().Length == args.Length && m.GetParameters().Zip(args, (p, a) => p.ParameterType.IsInstanceOfType(a)).All(x => x)).Invoke(target, args);
		}
	}

	// Runtime listeners are not serialized, so a copied object starts without them, as in Unity; the wired calls are
	// copied with it, their target and argument inside the copy pointing at the copy.
	[Serializable]
	public class UnityEvent
	{
		[NonSerialized] List<UnityAction> calls;
		internal List<PersistentCall> persistent = new List<PersistentCall>();
		List<UnityAction> Calls => calls ?? (calls = new List<UnityAction>());
		public void AddListener(UnityAction call) { Calls.Add(call); }
		public void RemoveListener(UnityAction call) { Calls.Remove(call); }
		public void RemoveAllListeners() { Calls.Clear(); }
		public void Invoke() { foreach (var call in persistent.ToArray()) call.Invoke(); foreach (var call in Calls.ToArray()) call(); }
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		[NonSerialized] List<UnityAction<T0>> calls;
		List<UnityAction<T0>> Calls => calls ?? (calls = new List<UnityAction<T0>>());
		public void AddListener(UnityAction<T0> call) { Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Calls.Remove(call); }
		public void RemoveAllListeners() { Calls.Clear(); }
		public void Invoke(T0 arg0) { foreach (var call in Calls.ToArray()) call(arg0); }
	}
}
