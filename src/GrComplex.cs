/*
 * A small complex number with real part r and imaginary part i, supporting complex and scalar
 * multiplication and negation. Multiplying by ImUnit rotates by 90 degrees: (1,0) becomes (0,1),
 * and (0,1) becomes (-1,0).
 */
using UnityEngine;

public struct GrComplex {
	public float r,i;
	public GrComplex(float _r,float _i)
	{
		r = _r;
		i = _i;
	}
	public static GrComplex ImUnit = new GrComplex(0.0f,1.0f);
	public static GrComplex RmUnit = new GrComplex(1.0f,0.0f);
	public static GrComplex operator * (GrComplex a, GrComplex b){
		return new GrComplex(a.r*b.r-a.i*b.i, a.r*b.i+a.i*b.r);
	}
	public static GrComplex operator * (float a, GrComplex b){
		return new GrComplex(a*b.r, a*b.i);
	}
	public static GrComplex operator * (GrComplex a, float b){
		return new GrComplex(a.r*b, a.i*b);
	}
	public static GrComplex operator - (GrComplex a){
		return new GrComplex(-a.r, -a.i);
	}
}
