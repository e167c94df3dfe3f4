/*
 * Shared ID and Lock fields for serializable data objects, plus a scene-component variant whose
 * Approved simply reads Lock.
 */
using System;

using UnityEngine;
using UnityEngine.Serialization;

using System.Runtime.Serialization.Formatters.Binary;

namespace Politics
{
	[Serializable] public abstract class _Data
	{
		public int ID;
		public bool Lock;
	}
	public abstract class _DataOld : MonoBehaviour
	{
		public int  ID;
		public bool Lock;
		public bool Approved { get { return Lock; } }
		public string Name;
	}
}
