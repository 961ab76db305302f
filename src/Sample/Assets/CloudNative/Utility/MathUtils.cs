/*
 * Interpolates a float, Vector2 or Vector3 between a start and an end value along one of five
 * curves, writing the result through the ref parameter. Each method maps percentage to a curve
 * factor with sine or cosine, then blends Org and End with a formula chosen by the same mode; the
 * three methods differ only in value type.
 */
using UnityEngine;

//*************************************************************
//* パラメータ操作 ツール
//* 指定時間内での 高さ/位置/回転/大きさ を取得する。
//*************************************************************
public static class ParamOp
{
	//---------------------------------------------------------
	/* 定義 */
	//---------------------------------------------------------
	public enum TYPE
	{
		LINEAR = 0,
		ACCEL,
		BRAKE,
		WAVE,
		PARABOLA
	}
	/// <summary>
	/// Pi over two and pi, so a percentage from 0 to 1 sweeps a quarter or a half period of sine or
	/// cosine.
	/// </summary>
	static double AU_RAD_90 = 3.14159265358979323846 / 2.0;
	static double AU_RAD_180 = 3.14159265358979323846;
	//---------------------------------------------------------
	// 数値割り出し
	//---------------------------------------------------------
	public static void GetFloat(float percentage, TYPE Mode, float Org, float End, ref float Res)
	{
		float Ret = 0f;
		// Only values above 1 are clamped; a negative percentage is used as given.
		if(percentage > 1f)
			percentage = 1f;
		switch(Mode)
		{
		case TYPE.LINEAR: Ret = percentage; break;
		// ACCEL: with Org 0 and End 10, cosine gives 1 at 0 so Res starts at Org, about 0.707 at
		// 0.5 so Res is about 2.93, and 0 at 1 so Res reaches End: slow start, fast finish.
		case TYPE.ACCEL:  Ret = (float)System.Math.Cos(AU_RAD_90 * percentage); break;
		// BRAKE mirrors this: at 0.5 sine gives about 0.707, so Res is about 7.07 for 0 to 10, a
		// fast start and slow finish.
		case TYPE.BRAKE:  Ret = (float)System.Math.Sin(AU_RAD_90 * percentage); break;
		// WAVE: cosine runs from 1 to -1, so Res moves from Org through the midpoint at 0.5 to End
		// at 1.
		case TYPE.WAVE:   Ret = (float)System.Math.Cos(AU_RAD_180 * percentage); break;
		// PARABOLA: sine is 0 at both ends and 1 at 0.5, so Res rises from Org to End at the
		// halfway point and returns to Org at 1.
		case TYPE.PARABOLA: Ret = (float)System.Math.Sin(AU_RAD_180 * percentage); break;
		}
		if(Ret > 1f)
			Ret = 1f;
		switch(Mode)
		{
		case TYPE.LINEAR://等速
			Res = Org + ((End - Org) * Ret);
			break;
		case TYPE.ACCEL://加速
			Res = End - ((End - Org) * Ret);
			break;
		case TYPE.BRAKE://減速
			Res = Org + ((End - Org) * Ret);
			break;
		case TYPE.WAVE://振幅 せん断波
			float Hosei = (End - Org) / 2f;
			Res = (Org + Hosei) - (Hosei * Ret);
			break;
		case TYPE.PARABOLA://振幅 放物線
			Res = Org + ((End - Org) * Ret);
			break;
		}
	}
	//---------------------------------------------------------
	// ベクトル2次元割り出し
	//---------------------------------------------------------
	public static void GetVector2(float percentage, TYPE Mode, Vector2 Org, Vector2 End, ref Vector2 Res)
	{
		// Same steps as GetFloat, applied to each component.
		float Ret = 0f;
		if(percentage > 1f)
			percentage = 1f;
		switch(Mode)
		{
		case TYPE.LINEAR: Ret = percentage; break;
		case TYPE.ACCEL:  Ret = (float)System.Math.Cos(AU_RAD_90 * percentage); break;
		case TYPE.BRAKE:  Ret = (float)System.Math.Sin(AU_RAD_90 * percentage); break;
		case TYPE.WAVE:   Ret = (float)System.Math.Cos(AU_RAD_180 * percentage); break;
		case TYPE.PARABOLA: Ret = (float)System.Math.Sin(AU_RAD_180 * percentage); break;
		}
		if(Ret > 1f)
			Ret = 1f;
		switch(Mode)
		{
		case TYPE.LINEAR://等速
			Res = Org + ((End - Org) * Ret);
			break;
		case TYPE.ACCEL://加速
			Res = End - ((End - Org) * Ret);
			break;
		case TYPE.BRAKE://減速
			Res = Org + ((End - Org) * Ret);
			break;
		case TYPE.WAVE://せん断波
			Vector2 Hosei = (End - Org) / 2f;
			Res = (Org + Hosei) - (Hosei * Ret);
			break;
		case TYPE.PARABOLA://振幅 放物線
			Res = Org + ((End - Org) * Ret);
			break;
		}
	}
	//---------------------------------------------------------
	// ベクトル3次元割り出し
	//---------------------------------------------------------
	public static void GetVector3(float percentage, TYPE Mode, Vector3 Org, Vector3 End, ref Vector3 Res)
	{
		float Ret = 0f;
		if(percentage > 1f)
			percentage = 1f;
		switch(Mode)
		{
		case TYPE.LINEAR: Ret = percentage; break;
		case TYPE.ACCEL:  Ret = (float)System.Math.Cos(AU_RAD_90 * percentage); break;
		case TYPE.BRAKE:  Ret = (float)System.Math.Sin(AU_RAD_90 * percentage); break;
		case TYPE.WAVE:   Ret = (float)System.Math.Cos(AU_RAD_180 * percentage); break;
		case TYPE.PARABOLA: Ret = (float)System.Math.Sin(AU_RAD_180 * percentage); break;
		}
		if(Ret > 1f)
			Ret = 1f;
		switch(Mode)
		{
		case TYPE.LINEAR://等速
			Res = Org + ((End - Org) * Ret);
			break;
		case TYPE.ACCEL://加速
			Res = End - ((End - Org) * Ret);
			break;
		case TYPE.BRAKE://減速
			Res = Org + ((End - Org) * Ret);
			break;
		case TYPE.WAVE://せん断波
			Vector3 Hosei = (End - Org) / 2f;
			Res = (Org + Hosei) - (Hosei * Ret);
			break;
		case TYPE.PARABOLA://振幅 放物線
			Res = Org + ((End - Org) * Ret);
			break;
		}
	}
}
