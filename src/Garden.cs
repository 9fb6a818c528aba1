/*
 * Groups eight sectors, all built in the constructor, so a new garden holds no null sector and
 * every plot in it reads as empty.
 */
using UnityEngine;
using System;

[Serializable]
public class Garden {
	public Sector sector1, sector2, sector3, sector4, sector5, sector6, sector7, sector8;
	public Garden() {
		sector1 = new Sector();
		sector2 = new Sector();
		sector3 = new Sector();
		sector4 = new Sector();
		sector5 = new Sector();
		sector6 = new Sector();
		sector7 = new Sector();
		sector8 = new Sector();
	}
}
