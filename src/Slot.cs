/*
 * Holds one slot's flower name and growth state. IsEmpty treats a slot as empty if it has no name
 * or is still a Hole, even when named.
 */
using UnityEngine;
using System;

[Serializable]
public class Slot {
	public enum State {
		Hole, Cut, Bud, Bloom
	}
	
	[NonSerialized] private string m_flower;
	
	[NonSerialized] private State m_state;

	public string flower { get { return m_flower; } set { m_flower = value; } }
	public State state { get { return m_state; } set { m_state = value;  } }
	
	public bool IsEmpty()
	{
		return String.IsNullOrEmpty(flower) || state == Slot.State.Hole;
	}
}
