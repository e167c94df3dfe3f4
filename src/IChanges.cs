/*
 * Exposes a parameter array and five read-only integer amounts for implementers.
 */
using UnityEngine;

namespace Politics {
public interface IChanges {
	_Parameter[] parameters { get; }
	int budget { get; }
	int happiness { get; }
	int research { get; }
	int money { get; }
	int black { get; }
}
}
