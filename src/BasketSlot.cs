/*
 * Plain holder for one basket entry: a flower name and its count, exposed through public
 * properties.
 */
using UnityEngine;
using System;

[Serializable]
public class BasketSlot {
	[NonSerialized]
	private string m_flower;
	[NonSerialized]
	private int m_amount;
	
	public string flower { get { return m_flower; } set { m_flower = value; } }
	public int amount { get { return m_amount; } set { m_amount = value; } }
}
