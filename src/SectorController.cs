using UnityEngine;

/// <summary>
/// One garden sector: shows a saved Sector on its seven plots and passes their clicks on with
/// itself as the sender.
/// </summary>
public class SectorController : MonoBehaviour
{
	public delegate void GardenPlotClicked(SectorController sectorController, GardenPlot plot);
	public GardenPlotClicked gardenPlotClicked;
	
	public GardenPlot[] plots;
	
	private void Awake()
	{
		for(int i = 0; i < plots.Length; i++)
		{
			plots[i].plotClicked += PlotClicked;
		}
	}
	
	/// <summary>
	/// Gives plots 0 to 6 the sector's plot1 to plot7.
	/// </summary>
	public void SetSector(Sector sector)
	{
		Plot[] sectorPlots = new Plot[] { sector.plot1, sector.plot2, sector.plot3, sector.plot4, sector.plot5, sector.plot6, sector.plot7 };
		for(int i = 0; i < plots.Length; i++)
		{
			plots[i].SetPlot(sectorPlots[i]);
		}
	}
	
	/// <summary>
	/// The animal spawn locations placed in this sector.
	/// </summary>
	public AnimalSpawnLocation[] GetSpawnLocations()
	{
		return GetComponentsInChildren<AnimalSpawnLocation>();
	}
	
	private void PlotClicked(GardenPlot plot)
	{
		if(gardenPlotClicked != null)
		{
			gardenPlotClicked(this, plot);
		}
	}
}
