/*
 * Groups seven plots built in the constructor and reports how many hold a flower, judged by each
 * plot's IsEmpty.
 */
using UnityEngine;
using System;

[Serializable]
public class Sector {
	public Plot plot1, plot2, plot3, plot4, plot5, plot6, plot7;
	public Sector() {
		plot1 = new Plot();
		plot2 = new Plot(); 
		plot3 = new Plot();
		plot4 = new Plot();
		plot5 = new Plot();
		plot6 = new Plot();
		plot7 = new Plot();
	}
	
	public bool AreAllPlotsFilled() {
		return (!plot1.IsEmpty()) && (!plot2.IsEmpty()) && (!plot3.IsEmpty()) && (!plot4.IsEmpty()) && (!plot5.IsEmpty()) && (!plot6.IsEmpty()) && (!plot7.IsEmpty());
	}
	
	/// <summary>
	/// Counts non-empty plots, from 0 to 7; AreAllPlotsFilled is true exactly when this count is 7.
	/// </summary>
	public int GetFilledPlots() {
		int filled = 0;
		if(!plot1.IsEmpty())
			filled ++;
		if(!plot2.IsEmpty())
			filled ++;
		if(!plot3.IsEmpty())
			filled ++;
		if(!plot4.IsEmpty())
			filled ++;
		if(!plot5.IsEmpty())
			filled ++;
		if(!plot6.IsEmpty())
			filled ++;
		if(!plot7.IsEmpty())
			filled ++;
		return filled;
	}
}
