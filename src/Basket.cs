/*
 * Holds a fixed row of six flower slots, each a name and a count, and answers lookups on them. The
 * constructor builds the slots and clears them, so no slot is null and each starts blank. Slots
 * are then filled by index with SetFlowerToSlot, and amounts change by name through AddFlower and
 * SubtractFlower, which use a linear search for the first slot with that name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Basket {
	[NonSerialized]
	private const int SLOTS = 6;
	
	public BasketSlot[] slots;
	
	public Basket() {
		slots = new BasketSlot[SLOTS];
		for(int i = 0; i < slots.Length; i ++) {
			slots[i] = new BasketSlot();
		}
		// Clearing after construction gives every slot an empty name and a 0 amount, which
		// IsSlotEmpty and GetEmptySlotIndices count as free.
		ClearBasket();
	}
	
	public int GetFlowerSlotIndex(string flower) {
		for(int i = 0; i < slots.Length; i ++) {
			if(GetFlowerSlotAtIndex(i).flower == flower)
				return i;
		}
		return -1;
	}
	
	/// <summary>
	/// Overwrites whatever the slot held and does not check whether the flower already sits in
	/// another slot; with a duplicate, name lookups only reach the lower index.
	/// </summary>
	public void SetFlowerToSlot(string flower, int index, int startingAmount) {
		BasketSlot slot = GetFlowerSlotAtIndex(index);
		slot.flower = flower;
		slot.amount = startingAmount;
	}
	
	private BasketSlot GetFlowerSlotAtIndex(int index) {
		return slots[index];
	}
	
	private BasketSlot GetFlowerSlot(string flower) {
		for(int i = 0; i < slots.Length; i ++) {
			BasketSlot b = GetFlowerSlotAtIndex(i);
			if(b.flower == flower)
				return b;
		}
		return null;
	}
	
	public string GetFlowerAtIndex(int index) {
		return GetFlowerSlotAtIndex(index).flower;
	}
	
	public bool IsSlotEmpty(int index) {
		return String.IsNullOrEmpty(GetFlowerAtIndex(index));
	}
	
	public List<int> GetEmptySlotIndices() {
		List<int> emptySlots = new List<int>();
		for(int i = 0; i < slots.Length; i ++) {
			if(IsSlotEmpty(i))
				emptySlots.Add(i);
		}
		return emptySlots;
	}
	
	/// <summary>
	/// Returns -1 when no slot holds the flower, so callers must tell absence apart from a real
	/// count of 0.
	/// </summary>
	public int GetFlowerAmount(string flower) {
		BasketSlot slot = GetFlowerSlot(flower);
		if(slot != null)
			return slot.amount;
		return -1;
	}
	
	/// <summary>
	/// If the flower has no slot, SetFlowerAmount finds nothing and the call does nothing; nothing
	/// clamps, so subtracting 5 from 3 leaves -2.
	/// </summary>
	public void AddFlower(string flower, int amount) {
		SetFlowerAmount(flower, GetFlowerAmount(flower) + amount);
	}
	public void SubtractFlower(string flower, int amount) {
		SetFlowerAmount(flower, GetFlowerAmount(flower) - amount);
	}
	private void SetFlowerAmount(string flower, int amount) {
		BasketSlot slot = GetFlowerSlot(flower);
		if(slot != null)
			slot.amount = amount;
	}
	
	public bool IsBasketFull() {
		for(int i = 0; i < slots.Length; i ++) {
			if(IsSlotEmpty(i))
				return false;
		}
		return true;
	}

	public void ClearBasket() {
		for(int i = 0; i < slots.Length; i ++) {
			BasketSlot slot = GetFlowerSlotAtIndex(i);
			slot.flower = string.Empty;
			slot.amount = 0;
		}
	}
	
	/// <summary>
	/// Copies names and amounts into a fresh Basket's own slot objects, so changing the copy leaves
	/// this basket untouched.
	/// </summary>
	public Basket GetCopy() {
		Basket clone = new Basket();
		for(int i = 0; i < slots.Length; i ++) {
			clone.slots[i].flower = slots[i].flower;
			clone.slots[i].amount = slots[i].amount;
		}
		return clone;
	}
}
