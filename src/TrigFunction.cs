/*
 * Returns exact sine and cosine for right angles only. It first raises a negative angle by 360
 * until it is non-negative, then takes it modulo 360, so -90 becomes 270 and Sin gives -1; any
 * other angle throws.
 */
using System;

public class TrigFunction
{
	public static float Sin(int degree) {
		for (; degree < 0; degree += 360) ;
		degree %= 360;
		switch (degree) {
		case 0: return 0;
		case 90: return 1;
		case 180: return 0;
		case 270: return -1;
		}
		throw new System.Exception("not implemented value");
	}

	public static float Cos(int degree) {
		for (; degree < 0; degree += 360) ;
		degree %= 360;
		switch (degree) {
		case 0: return 1;
		case 90: return 0;
		case 180: return -1;
		case 270: return 0;
		}
		throw new System.Exception("not implemented value");
	}
	
}
