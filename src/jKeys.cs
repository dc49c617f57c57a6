/*
 * Button indices used to index Mapper.InputArray, as textBubbleController does with A; the values
 * run 0 to 15 without gaps.
 */
using UnityEngine;
 
 
	
 
  

public static class jKeys { 	
	/// <summary>
	/// UP has no initializer, so as a static int it is zero, which starts the 0–15 run.
	/// </summary>
	public static readonly int UP;
	public static readonly int DOWN = 1;
	public static readonly int LEFT = 2;
	public static readonly int RIGHT = 3;
	public static readonly int A = 4;
	public static readonly int B = 5;
	public static readonly int X = 6;
	public static readonly int  Y= 7;
	public static readonly int LB = 8;
	public static readonly int LT = 9;
	public static readonly int START = 10;
    public static readonly int CAM_UP = 11;
    public static readonly int CAM_DOWN = 12;
    public static readonly int CAM_LEFT = 13;
    public static readonly int CAM_RIGHT = 14;
    public static readonly int CAM_RESET = 15;
}   
