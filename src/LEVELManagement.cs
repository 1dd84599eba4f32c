/*
 * Holds per-level tables for 20 levels, indexed by level - 1. GamePlay reads levelPath for the
 * start and target points, propsPosition for the props prefab, levelTimer for the time limit and
 * arrowDistance for the arrow offset. arrowDistance rows are picked by carType - 1, and levelTimer
 * rows by car number - 1.
 */
using UnityEngine;

public class LEVELManagement : MonoBehaviour
{
	public int[] levelToLoad = new int [] { 0, 1, 2, 3, 4,
											5, 6, 7, 8, 9,
											10, 11, 12, 13, 14,
											15, 16, 17, 18, 19};
	public int[] vehicleType = new int [] {0, 1, 0, 1, 0,
											1, 0, 1, 0, 1,
											0, 1, 0, 1, 0,
											1, 0, 1, 0, 1};

	public string[][] levelTask = new string [][] { new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},
								 new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},
								 new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},
								 new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"},new string[]{"Task_1"}};


	/// <summary>
	/// Entries are child indices of GamePlay's enemy-position object. The first is the vehicle
	/// start and the rest are targets; level 16's {21, 20} starts at child 21 and targets child 20.
	/// </summary>
	public int[][] levelPath = new int [][]{new int[]{0,1},	new int[]{2,3},new int[]{4,5},new int[]{6,7},new int[]{8,9},
											 new int[]{10,11},new int[] { 10, 1 }, new int[] { 2, 9 }, new int[] { 8, 5 }, new int[] { 6, 11 },
											 new int[]{12,13},new int[]{14,15},new int[]{16,7},new int[]{17,3},new int []{18,19},
											 new int[]{ 21, 20 } , new int[] { 12, 1 } , new int[] { 2, 19 },new int[] { 21, 9 }, new int[]{ 10, 20 }};

	/// <summary>
	/// Row 0 serves carType 1 (odd, crane levels) and row 1 serves carType 2 (even, truck levels),
	/// each with one offset.
	/// </summary>
	public Vector3[][] arrowDistance = new Vector3 [][]{new Vector3[]{new Vector3( 0.31f,0.9f,-1.8f)},new Vector3[]{new Vector3( 0 ,2.1f,0)}};
    /// <summary>
    /// One levelProps index per level, so several levels can share a prefab.
    /// </summary>
    public int[][] propsPosition = new int[][] { new int[] { 0 }, new int[] { 1 }, new int[] { 2 }, new int[] { 3 }, new int[] { 4 }, new int[] { 5 }, new int[] { 0 }, new int[] { 6 }, new int[] { 2 }, new int[] { 5 }, new int[] { 7 }, new int[] { 8 }, new int[] { 9 }, new int[] { 10 }, new int[] { 11 }, new int[] { 12 }, new int[] { 0 }, new int[] { 12 }, new int[] { 4 }, new int[] { 12 } };

	public int[][] levelCoinTarget = new int[][]{new int[] { 15, 24, 35, 28, 44, 34, 35, 25, 27, 23,
															 25, 42,32,42,62,65,34,71,46,95},
											 new int[] { 15, 24, 35, 28, 44, 34, 35, 25, 27, 23,
														 25, 42,32,42,62,65,34,71,46,95}};

	/// <summary>
	/// Row is CarNumber - 1 and column is level - 1; GamePlay adds 20 to the value before storing
	/// it in the timer.
	/// </summary>
	public int[][] levelTimer = new int[][] { new  int[] { 100, 50, 80, 75,80,100,100,95,100,115,
															105,55,50,55,125,80,110,55,115,75},
											new int[] { 100, 50, 80, 75,80,100,100,95,100,115,
															105,55,50,55,125,80,110,55,115,75}};
}
