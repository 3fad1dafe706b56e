/*
 * Starts plots from curGamePlots in array order; each SetNextGamePlot deactivates the current plot
 * and starts the next.
 */
using UnityEngine;

public class PlotManager : MonoBehaviour {

	 public static PlotManager self;
	public GameObject roadPerfab;

	public Plot[] curGamePlots;
	public Plot curPlot;

	/// <summary>
	/// Starts at -1 so that the first call starts index 0.
	/// </summary>
	private int curPlotId=-1;

	void Awake()
	{
		self = this;
		curPlotId = -1;
	}
		
	public void SetNextGamePlot()
	{
		if (curPlot != null) {
			curPlot.gameObject.SetActive (false);
		}
		curPlotId++;
		if (curPlotId >= curGamePlots.Length) {
			return;
		}
		curPlot = curGamePlots [curPlotId];
		curPlot.StartGamePlot ();
	}
}
