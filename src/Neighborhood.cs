/*
 * Empty serializable class with only a no-argument constructor.
 */
using System;

[Serializable]
public class Neighborhood {
	public Neighborhood() {
	}
}
