/*
 * Represents one planting plot: a flower name shared by six slots, each with its own growth state.
 * Setting flower copies the name into every slot, and Clear also resets each slot to Hole.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Plot {
	[NonSerialized]
	private const int SLOTS = 6;
	
	[NonSerialized]
	private string m_flower;
	
	public string flower { 
		get { return m_flower; } 
		set { 
			m_flower = value;
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].flower = flower;
			}
		} 
	}
	
	public Slot[] slots;
	
	public Plot() {
		slots = new Slot[SLOTS];
		for(int i = 0; i < slots.Length; i ++) {
			slots[i] = new Slot();
		}
	}
	
	public Slot GetSlot(int index)
	{
		return slots[index];
	}
	
	public int GetSlotCount()
	{
		return slots.Length;
	}
	
	public List<Slot> GetEmptySlots() {
		List<Slot> empty = new List<Slot>();
		for(int i = 0; i < slots.Length; i ++) {
			if(slots[i].IsEmpty())
				empty.Add(slots[i]);
		}
		return empty;
	}
	
	public void Clear() {
		flower = string.Empty;
		for(int i = 0; i < slots.Length; i ++) {
			slots[i].flower = string.Empty;
			slots[i].state = Slot.State.Hole;
		}
	}
	
	/// <summary>
	/// Checks only the plot's own name, not slot states, so a plot with a flower counts as filled
	/// even while all its slots are holes.
	/// </summary>
	public bool IsEmpty() {
		return String.IsNullOrEmpty(flower);
	}
}
